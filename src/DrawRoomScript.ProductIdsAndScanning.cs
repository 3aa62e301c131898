/*
 * Collects the product IDs used by the current house layout, looks up points and walls in scan
 * data, clears drawn layout data, and builds a new layout from scan JSON.
 * addHouseLayoutProductIDToList rebuilds ShareMethods.currentProgramData.houseLayoutProIDs from
 * rooms, walls, openings, placed products and sub-textures. Unless it is saving, it also passes
 * most of those IDs to createProToUsed. clearOpenCVData empties the program's wall, point and room
 * lists and destroys the matching scene objects. CreateHouselayoutSolutionByScanningJson parses
 * scan JSON, flips, recentres and rescales its points, and appends them and their walls to those
 * same shared lists without clearing them. It then draws them, attaches doors and windows to the
 * walls that hold them, builds rooms and ends drawing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Rebuilds houseLayoutProIDs from scratch as a list of distinct product IDs, skipping any
    /// element whose DeleteStatus is 1. When isSaveProgram is false, most IDs found are also passed
    /// to createProToUsed; when it is true, the list is only rebuilt. The column extras on placed
    /// products (zhuZiDingXianID, zhuZiTiJiaoXianID, liangZhuTexProID, zhuZiYaoXianList) and the
    /// sub-texture IDs are added to the list but are never passed to createProToUsed, whatever
    /// isSaveProgram is.
    /// </summary>
    private void addHouseLayoutProductIDToList(bool isSaveProgram)
    {
        ShareMethods.shareMethods.AddLogStrMessage("addHouseLayoutProductIDToList  statr  isSaveProgram =" + isSaveProgram);
        // Clearing first means that IDs of elements deleted since the last call drop out.
        // Duplicates are then kept out by the Contains check before each Add, which is a linear
        // search of the list.
        ShareMethods.currentProgramData.houseLayoutProIDs.Clear();

        // A room with DeleteStatus 1 contributes nothing, and that includes the textures and lines
        // of its walls, which are only reached through a room.
        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
        {
            if (roomDto == null || roomDto.DeleteStatus == 1)
            {
                continue;
            }

            // An ID counts only when it is non-null, non-empty and not the string "0". The same
            // test guards every texture and line ID below, apart from the door, window and hole
            // IDs.
            if (roomDto.CeilingTex != null && roomDto.CeilingTex.ProductID != null && roomDto.CeilingTex.ProductID != string.Empty && roomDto.CeilingTex.ProductID != "0")
            {
                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomDto.CeilingTex.ProductID))
                {
                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomDto.CeilingTex.ProductID);
                }

                if (!isSaveProgram)
                {
                    ShareMethods.shareMethods.createProToUsed(roomDto.CeilingTex.ProductID);
                }

            }

            if (roomDto.FloorTex != null && roomDto.FloorTex.ProductID != null && roomDto.FloorTex.ProductID != string.Empty && roomDto.FloorTex.ProductID != "0")
            {
                if (!isSaveProgram)
                {
                    ShareMethods.shareMethods.createProToUsed(roomDto.FloorTex.ProductID);
                }

                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomDto.FloorTex.ProductID))
                {
                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomDto.FloorTex.ProductID);
                }

            }

            // Each BoDaXianList item adds two IDs: its BoDaXianTex ID and its own FloorTex ID.
            if (roomDto.BoDaXianList != null && roomDto.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto item in roomDto.BoDaXianList)
                {
                    if (item == null || item.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (item.BoDaXianTex.ProductID != null && item.BoDaXianTex.ProductID != string.Empty && item.BoDaXianTex.ProductID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(item.BoDaXianTex.ProductID);
                        }

                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.BoDaXianTex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.BoDaXianTex.ProductID);
                        }
                    }

                    if (item.FloorTex != null && item.FloorTex.ProductID != null && item.FloorTex.ProductID != string.Empty && item.FloorTex.ProductID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(item.FloorTex.ProductID);
                        }

                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.FloorTex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.FloorTex.ProductID);
                        }
                    }

                }
            }

            // Each wall is judged against this room only. A wall shared by two rooms is reached
            // once from each room, and each visit adds only the face that looks into the visiting
            // room.
            foreach (string wallGUID in roomDto.WallGUIDList)
            {
                RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                if (roomWallDto == null)
                {
                    continue;
                }

                RoomDto RightRoom = null;
                RoomDto leftRoom = null;
                // Get2DWallMeshInRoom reports the room on each side of the wall, and matching
                // their gUID to this room picks the face. The value is 1 when this is the right
                // room, which uses the A-side fields, and 2 when it is the left room, which uses
                // the B-side fields.
                ShareMethods.Get2DWallMeshInRoom(roomWallDto, out RightRoom, out leftRoom);
                int leftOrRightWall = 0;
                if (RightRoom != null && RightRoom.gUID == roomDto.gUID)
                {
                    leftOrRightWall = 1;
                }
                else if (leftRoom != null && leftRoom.gUID == roomDto.gUID)
                {
                    leftOrRightWall = 2;
                }

                // A value of 0 means the room is on neither side. In that case no face texture or
                // line IDs of this wall are added, and no YaoXianList entry can match below
                // either.
                if (leftOrRightWall == 1)
                {
                    if (roomWallDto.WallMeshATex != null && roomWallDto.WallMeshATex.ProductID != null && roomWallDto.WallMeshATex.ProductID != string.Empty && roomWallDto.WallMeshATex.ProductID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(roomWallDto.WallMeshATex.ProductID);
                        }

                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomWallDto.WallMeshATex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomWallDto.WallMeshATex.ProductID);
                        }

                    }
                    // WallMeshATiJiaoXianID and WallMeshADingXianID are plain string IDs rather
                    // than texture objects, but they are checked with the same rule as the texture
                    // IDs.
                    if (roomWallDto.WallMeshATiJiaoXianID != null && roomWallDto.WallMeshATiJiaoXianID != string.Empty && roomWallDto.WallMeshATiJiaoXianID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(roomWallDto.WallMeshATiJiaoXianID);
                        }

                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomWallDto.WallMeshATiJiaoXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomWallDto.WallMeshATiJiaoXianID);
                        }

                    }
                    if (roomWallDto.WallMeshADingXianID != null && roomWallDto.WallMeshADingXianID != string.Empty && roomWallDto.WallMeshADingXianID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(roomWallDto.WallMeshADingXianID);
                        }

                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomWallDto.WallMeshADingXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomWallDto.WallMeshADingXianID);
                        }

                    }
                }
                else if (leftOrRightWall == 2)
                {
                    if (roomWallDto.WallMeshBTex != null && roomWallDto.WallMeshBTex.ProductID != null && roomWallDto.WallMeshBTex.ProductID != string.Empty && roomWallDto.WallMeshBTex.ProductID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(roomWallDto.WallMeshBTex.ProductID);
                        }

                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomWallDto.WallMeshBTex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomWallDto.WallMeshBTex.ProductID);
                        }

                    }
                    if (roomWallDto.WallMeshBTiJiaoXianID != null && roomWallDto.WallMeshBTiJiaoXianID != string.Empty && roomWallDto.WallMeshBTiJiaoXianID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(roomWallDto.WallMeshBTiJiaoXianID);
                        }

                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomWallDto.WallMeshBTiJiaoXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomWallDto.WallMeshBTiJiaoXianID);
                        }

                    }
                    if (roomWallDto.WallMeshBDingXianID != null && roomWallDto.WallMeshBDingXianID != string.Empty && roomWallDto.WallMeshBDingXianID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(roomWallDto.WallMeshBDingXianID);
                        }

                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomWallDto.WallMeshBDingXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomWallDto.WallMeshBDingXianID);
                        }

                    }
                }

                // A YaoXianList entry belongs to one face through WallMeshName, compared
                // case-insensitively with "a" or "b". It is taken only when that face is the one
                // chosen for this room, so a wall seen from its right room contributes only its
                // "a" entries.
                if (roomWallDto.YaoXianList != null && roomWallDto.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto item in roomWallDto.YaoXianList)
                    {
                        if (item == null || item.DeleteStatus == 1)
                        {
                            continue;
                        }

                        if (item.WallMeshName.ToLower() == "a" && leftOrRightWall == 1)
                        {
                            if (item.YaoXianTex.ProductID != null && item.YaoXianTex.ProductID != string.Empty && item.YaoXianTex.ProductID != "0")
                            {
                                if (!isSaveProgram)
                                {
                                    ShareMethods.shareMethods.createProToUsed(item.YaoXianTex.ProductID);
                                }

                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.YaoXianTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.YaoXianTex.ProductID);
                                }

                            }

                            if (item.WallTex != null && item.WallTex.ProductID != null && item.WallTex.ProductID != string.Empty && item.WallTex.ProductID != "0")
                            {
                                if (!isSaveProgram)
                                {
                                    ShareMethods.shareMethods.createProToUsed(item.WallTex.ProductID);
                                }

                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.WallTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.WallTex.ProductID);
                                }

                            }
                        }


                        if (item.WallMeshName.ToLower() == "b" && leftOrRightWall == 2)
                        {
                            if (item.YaoXianTex.ProductID != null && item.YaoXianTex.ProductID != string.Empty && item.YaoXianTex.ProductID != "0")
                            {
                                if (!isSaveProgram)
                                {
                                    ShareMethods.shareMethods.createProToUsed(item.YaoXianTex.ProductID);
                                }

                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.YaoXianTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.YaoXianTex.ProductID);
                                }

                            }

                            if (item.WallTex != null && item.WallTex.ProductID != null && item.WallTex.ProductID != string.Empty && item.WallTex.ProductID != "0")
                            {
                                if (!isSaveProgram)
                                {
                                    ShareMethods.shareMethods.createProToUsed(item.WallTex.ProductID);
                                }

                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.WallTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.WallTex.ProductID);
                                }
                            }
                        }
                    }
                }

            }
        }

        // Doors, windows and holes are read from the global WallList rather than through each
        // room, so every non-deleted wall counts even if no room lists it.
        foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }

            if (item.WallDoorList != null && item.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto door in item.WallDoorList)
                {
                    if (door == null || door.DeleteStatus == 1)
                    {
                        continue;
                    }

                    // Opening IDs are only tested for null or empty, so a value of "0" is kept
                    // here, unlike the texture IDs above. Windows and holes also store their ID in
                    // a field named doorProductID.
                    if (!string.IsNullOrEmpty(door.doorProductID) && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(door.doorProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(door.doorProductID);
                    }


                    if (!isSaveProgram)
                    {
                        ShareMethods.shareMethods.createProToUsed(door.doorProductID);
                    }

                }
            }

            if (item.WallWindowList != null && item.WallWindowList.Count > 0)
            {
                foreach (RoomWallWindowDto window in item.WallWindowList)
                {
                    if (window == null || window.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(window.doorProductID) && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(window.doorProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(window.doorProductID);
                    }

                    if (!isSaveProgram)
                    {
                        ShareMethods.shareMethods.createProToUsed(window.doorProductID);
                    }

                }
            }

            if (item.WallHoleList != null && item.WallHoleList.Count > 0)
            {
                foreach (RoomWallHoleDto hole in item.WallHoleList)
                {
                    if (hole == null || hole.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(hole.doorProductID) && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(hole.doorProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(hole.doorProductID);
                    }

                    if (!isSaveProgram)
                    {
                        ShareMethods.shareMethods.createProToUsed(hole.doorProductID);
                    }
                }
            }
        }

        // For each placed product, its own ID is checked first and the column extras are nested
        // inside that check. So the extras of a product whose productID is missing or "0" are not
        // collected.
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }

            if (item.productID != null && item.productID != string.Empty && item.productID != "0")
            {
                if (!isSaveProgram)
                {
                    ShareMethods.shareMethods.createProToUsed(item.productID);
                }

                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.productID))
                {
                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.productID);
                }

                if (item.zhuZiDingXianID != null && item.zhuZiDingXianID != string.Empty && item.zhuZiDingXianID != "0")
                {
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.zhuZiDingXianID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.zhuZiDingXianID);
                    }

                }

                if (item.zhuZiTiJiaoXianID != null && item.zhuZiTiJiaoXianID != string.Empty && item.zhuZiTiJiaoXianID != "0")
                {
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.zhuZiTiJiaoXianID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.zhuZiTiJiaoXianID);
                    }

                }

                if (item.liangZhuTexProID != null && item.liangZhuTexProID != string.Empty && item.liangZhuTexProID != "0")
                {
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.liangZhuTexProID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.liangZhuTexProID);
                    }

                }

                if (item.zhuZiYaoXianList != null && item.zhuZiYaoXianList.Count > 0)
                {
                    foreach (YaoXianDto zhuZiYaoXian in item.zhuZiYaoXianList)
                    {
                        // Here an entry is taken only when DeleteStatus is exactly 0, whereas the
                        // other loops skip only status 1.
                        if (zhuZiYaoXian != null && zhuZiYaoXian.DeleteStatus == 0)
                        {
                            if (zhuZiYaoXian.YaoXianTex.ProductID != null && zhuZiYaoXian.YaoXianTex.ProductID != string.Empty && zhuZiYaoXian.YaoXianTex.ProductID != "0" && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(zhuZiYaoXian.YaoXianTex.ProductID))
                            {
                                ShareMethods.currentProgramData.houseLayoutProIDs.Add(zhuZiYaoXian.YaoXianTex.ProductID);
                            }

                            if (zhuZiYaoXian.WallTex != null && zhuZiYaoXian.WallTex.ProductID != null && zhuZiYaoXian.WallTex.ProductID != string.Empty && zhuZiYaoXian.WallTex.ProductID != "0" && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(zhuZiYaoXian.WallTex.ProductID))
                            {
                                ShareMethods.currentProgramData.houseLayoutProIDs.Add(zhuZiYaoXian.WallTex.ProductID);
                            }
                        }
                    }
                }

            }
        }

        foreach (RoomProductSubTexture item in ShareMethods.currentProgramData.roomProSubTexs)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }

            // Sub-textures of category 22270 that have no GuiZaoNiTuAnImageURL are left out. Every
            // other non-deleted sub-texture contributes its productID under the usual ID rule.
            if (item.categoryID == 22270 && string.IsNullOrEmpty(item.GuiZaoNiTuAnImageURL))
            {
                continue;
            }

            if (item.productID != null && item.productID != string.Empty && item.productID != "0" && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.productID))
            {
                ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.productID);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("addHouseLayoutProductIDToList  end");
    }

    /// <summary>
    /// Does a linear search of scaningDto.PointList for a point with the given gUID. The loop does
    /// not stop at a match, so with duplicate GUIDs the last one is returned, and null is returned
    /// when none matches.
    /// </summary>
    private ScanningPointDto GetScanningPointDtoByGUID(ScanningDto scaningDto, string guid)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointDtoByGUID  start");
        ScanningPointDto scanningPointDto = null;
        foreach (ScanningPointDto item in scaningDto.PointList)
        {
            if (item.gUID == guid)
            {
                scanningPointDto = item;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointDtoByGUID  end");
        return scanningPointDto;
    }

    /// <summary>
    /// Counts the walls in scaningDto.WallList that start or end at pointGUID. A wall whose two
    /// ends are both that point adds 1, not 2. The result equals the Count of
    /// GetScanningPointUsedWall for the same arguments, since both use the same test.
    /// </summary>
    private int GetScanningPointUsedWallNum(ScanningDto scaningDto, string pointGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWallNum  start");
        int num = 0;
        foreach (ScanningWallDto item in scaningDto.WallList)
        {
            if (item.BeginPointGUID == pointGUID || item.EndPointGUID == pointGUID)
            {
                num++;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWallNum  end");
        return num;
    }

    /// <summary>
    /// Returns, in WallList order, the walls that start or end at pointGUID. A point no wall uses
    /// gives an empty list, not null.
    /// </summary>
    private List<ScanningWallDto> GetScanningPointUsedWall(ScanningDto scaningDto, string pointGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWall  start");
        List<ScanningWallDto> usedWalls = new List<ScanningWallDto>();
        foreach (ScanningWallDto item in scaningDto.WallList)
        {
            if (item.BeginPointGUID == pointGUID || item.EndPointGUID == pointGUID)
            {
                usedWalls.Add(item);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWall  end");
        return usedWalls;
    }

    /// <summary>
    /// Empties the program's wall, point and room lists and clears the DrawHouseV2SenseController
    /// data. It then destroys drawn children under the lines, points and flools roots, but only
    /// those whose name is longer than 20 characters, so shorter-named objects under these roots
    /// are kept.
    /// </summary>
    public void clearOpenCVData()
    {
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  start");

        ShareMethods.currentProgramData.WallList.Clear();
        ShareMethods.currentProgramData.PointList.Clear();
        ShareMethods.currentProgramData.RoomList.Clear();

        DrawHouseV2SenseController.Instance.clearAllData();

        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  1");

        // Object.Destroy is deferred to the end of the frame, so childCount and the child indices
        // stay the same while the loop walks them and no child is skipped. Setting gameObject to
        // null only clears the local variable.
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject gameObject = GlobalObject.lines.transform.GetChild(i).gameObject;
            if (gameObject.name.Length > 20)
            {
                UnityEngine.Object.Destroy(gameObject);
                gameObject = null;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  2");

        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject gameObject = GlobalObject.points.transform.GetChild(i).gameObject;
            // DefGObj_horizontalLine is 22 characters long, so without this explicit exclusion it
            // would be destroyed along with the drawn points.
            if (gameObject.name.Length > 20 && gameObject.name != "DefGObj_horizontalLine")
            {
                UnityEngine.Object.Destroy(gameObject);
                gameObject = null;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  3");

        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
        {
            GameObject gameObject = GlobalObject.flools.transform.GetChild(i).gameObject;
            if (gameObject.name.Length > 20)
            {
                UnityEngine.Object.Destroy(gameObject);
                gameObject = null;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  edn");
    }

    //
    // 摘要:
    //     画户型 专用
    //
    public void CreateHouselayoutSolutionByScanningJson(string scanningJson)
    {
        // A JSON parse failure logs the error, shows the message in a toast and returns at once,
        // so none of the closing calls at the end run. JSON that deserializes to null skips all
        // building but still runs those closing calls.
        ScanningDtoV2 scanningDtoV = null;
        try
        {
            scanningDtoV = JsonConvert.DeserializeObject<ScanningDtoV2>(scanningJson);
        }
        catch (Exception ex)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateHouselayoutSolutionByScanningJson error = " + ex.Message);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("数据读取失败 : " + ex.Message, 0);
            return;
        }

        if (scanningDtoV != null)
        {
            foreach (ScanningPointDtoV2 point in scanningDtoV.PointList)
            {
                // Y is negated on every point before the centre is taken, so centring and scaling
                // both work in the flipped coordinates. For example, a scan y of 30 becomes -30.
                point.y = (0f - point.y);
            }

            // The centre is the middle of the points' bounding box, not their average position.
            Vector2 scaningPointCenter = GetScaningPointCenter(scanningDtoV.PointList);
            // scaleDivisor is the divisor applied to the offsets from the centre. When rulerperPixel is
            // below Scale, scaleDivisor = rulerperPixel / Scale. For example, with rulerperPixel 0.5 and
            // Scale 1, scaleDivisor = 0.5 and an offset of 40 becomes 80. Otherwise scaleDivisor = rulerperPixel /
            // 2. For example, with rulerperPixel 4, scaleDivisor = 2 and an offset of 40 becomes 20. A
            // rulerperPixel of 0 gives scaleDivisor 0 and infinite coordinates.
            float scaleDivisor = (float)ShareMethods.currentProgramData.Scale;
            if (scanningDtoV.rulerperPixel < scaleDivisor)
            {
                scaleDivisor = scanningDtoV.rulerperPixel / scaleDivisor;
            }
            else
            {
                scaleDivisor = scanningDtoV.rulerperPixel / 2f;
            }

            foreach (ScanningPointDtoV2 point2 in scanningDtoV.PointList)
            {
                // Each point is moved so the bounding-box centre sits at the origin, then divided
                // by scaleDivisor. The scan points are overwritten with these values before RoomPointDto
                // copies them.
                Vector3 vector = new Vector3((float)(point2.x - scaningPointCenter.x) / scaleDivisor, 0f, (float)(point2.y - scaningPointCenter.y) / scaleDivisor);
                // The vector's z, not its y, carries the second coordinate. Example: point (100,
                // 50) flips to (100, -50); with centre (60, -20) and scaleDivisor 2 it becomes
                // (20, -15).
                point2.x = vector.x;
                point2.y = vector.z;
                RoomPointDto newPoint = RoomPointDto.CreatePointByScaningPoint(point2);
                ShareMethods.currentProgramData.PointList.Add(newPoint);
            }

            foreach (ScanningWallDtoV2 wall in scanningDtoV.WallList)
            {
                // Each wall is built from the scan's begin and end GUIDs alone, with no
                // coordinates of its own.
                RoomWallDto newWall = RoomWallDto.CreateWallByStartAndEndPointGUID(wall.BeginPointGUID, wall.EndPointGUID);
                ShareMethods.currentProgramData.WallList.Add(newWall);
            }

            // Drawing happens only when the program's point and wall lists are both non-empty, so
            // scan points without any walls are stored but not drawn. Each point object is placed
            // at (x, y, 0) on the 2D view's plane, and ReloadAllWall then redraws the whole wall
            // list.
            if (ShareMethods.currentProgramData.PointList.Count > 0 && ShareMethods.currentProgramData.WallList.Count > 0)
            {
                foreach (RoomPointDto point3 in ShareMethods.currentProgramData.PointList)
                {
                    DrawHouseImage.current.CreatePointGObj(point3, new Vector3((float)point3.x, (float)point3.y, 0f), true);
                }

                DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            }

            // Each DoorWindowList entry goes on the first wall whose segment contains both of the
            // opening's end points. An opening whose end GUIDs resolve to no program point, or
            // which fits on no wall, is dropped without any message.
            foreach (ScanningWallDtoV2 doorWindow in scanningDtoV.DoorWindowList)
            {
                RoomWallDto roomWallDto = null;
                RoomPointDto openingBeginPoint = ShareMethods.GetPointDataByGUID(doorWindow.BeginPointGUID);
                RoomPointDto openingEndPoint = ShareMethods.GetPointDataByGUID(doorWindow.EndPointGUID);
                if (openingBeginPoint == null || openingEndPoint == null)
                {
                    continue;
                }

                double DistancePointToStart = 0.0;
                int scaledOpeningWidth = 0;
                // The search covers the whole program wall list, including any walls that were
                // there before this scan was appended.
                foreach (RoomWallDto candidateWall in ShareMethods.currentProgramData.WallList)
                {
                    RoomPointDto wallBeginPoint = ShareMethods.GetPointDataByGUID(candidateWall.BeginPointGUID);
                    RoomPointDto wallEndPoint = ShareMethods.GetPointDataByGUID(candidateWall.EndPointGUID);
                    if (wallBeginPoint == null || wallEndPoint == null)
                    {
                        continue;
                    }

                    // Both ends must lie on the same wall segment, so an opening that spans a
                    // corner matches no wall and is dropped.
                    if (shareMathD.CheckPointInSegment(wallBeginPoint.MyV2(), wallEndPoint.MyV2(), openingBeginPoint.MyV2()) && shareMathD.CheckPointInSegment(wallBeginPoint.MyV2(), wallEndPoint.MyV2(), openingEndPoint.MyV2()))
                    {
                        roomWallDto = candidateWall;
                        Vector2 centerPoint = shareMathD.GetCenterPoint(openingBeginPoint.MyV2(), openingEndPoint.MyV2());
                        // DistancePointToStart runs from the wall's begin point to the opening's
                        // midpoint. scaledOpeningWidth is the opening width times 10, floored. For example, a
                        // width of 1.23 gives 12.
                        DistancePointToStart = Vector2.Distance(centerPoint, wallBeginPoint.MyV2());
                        scaledOpeningWidth = Mathf.FloorToInt(Vector2.Distance(openingBeginPoint.MyV2(), openingEndPoint.MyV2()) * 10f);
                        break;
                    }
                }

                // The wall's door, window and hole lists are created when they are null, so the
                // Add calls below have a target. The hole list is prepared here, but nothing is
                // added to it in this method.
                if (roomWallDto != null)
                {
                    if (roomWallDto.WallDoorList == null)
                    {
                        roomWallDto.WallDoorList = new List<RoomWallDoorDto>();
                    }

                    if (roomWallDto.WallWindowList == null)
                    {
                        roomWallDto.WallWindowList = new List<RoomWallWindowDto>();
                    }

                    if (roomWallDto.WallHoleList == null)
                    {
                        roomWallDto.WallHoleList = new List<RoomWallHoleDto>();
                    }

                    // Both window type strings produce a window. The type is overwritten with the
                    // first string before the window dto and its 2D object are made, so the second
                    // type is stored as the first. For example, a scaled width of 12 gives the
                    // size string "12_200_1500", and Height is set to 90.
                    if (doorWindow.Type == "窗" || doorWindow.Type == "飘窗")
                    {
                        string assetWH = scaledOpeningWidth + "_200_1500";
                        double Height = 90.0;
                        doorWindow.Type = "窗";
                        RoomWallWindowDto roomWallWindowDto = RoomWallWindowDto.CreateWinByScaningData(roomWallDto.gUID, doorWindow.Type, DistancePointToStart, assetWH, Height);
                        roomWallDto.WallWindowList.Add(roomWallWindowDto);
                        DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(roomWallDto, null, roomWallWindowDto, doorWindow, Vector2.zero, Vector2.zero);
                    }
                    else if (doorWindow.Type == "门" || doorWindow.Type == "入户门")
                    {
                        // Both door type strings produce a door and keep their own type. For
                        // example, a scaled width of 12 gives "12_200_2200". An entry with any
                        // other Type gets no object, although its wall's lists were still prepared
                        // above.
                        string assetWH2 = scaledOpeningWidth + "_200_2200";
                        RoomWallDoorDto roomWallDoorDto = RoomWallDoorDto.CreateDoorByScaningData(roomWallDto.gUID, doorWindow.Type, DistancePointToStart, assetWH2);
                        roomWallDto.WallDoorList.Add(roomWallDoorDto);
                        DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(roomWallDto, roomWallDoorDto, null, doorWindow, Vector2.zero, Vector2.zero);
                    }
                }
            }

            // Room building runs last inside the null check, after every wall and opening from
            // this scan has been added.
            DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        }

        // These closing calls are reached even when the dto is null, so an empty result still ends
        // drawing and sets isRecordHave2D.
        ShareMethods.Goto3DSetHouseCenterPoint(null);
        EndDrawRoom();
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CUserInterface.fnSetLoading("0");
    }

    //
    // 摘要:
    //     获取扫描点中心点
    //
    private Vector2 GetScaningPointCenter(List<ScanningPointDtoV2> PointList)
    {
        // Returns the middle of the axis-aligned bounding box of the points. For example, x values
        // -2, 1 and 6 give 2, and y values 0 and 10 give 5. An empty list leaves all four bounds
        // at 0 and returns (0, 0).
        bool isFirstPoint = true;
        float minX = 0f;
        float minY = 0f;
        float maxX = 0f;
        float maxY = 0f;
        foreach (ScanningPointDtoV2 Point in PointList)
        {
            // The first point seeds all four bounds. The comparisons below then also run on that
            // first point but change nothing.
            if (isFirstPoint)
            {
                isFirstPoint = false;
                minX = (float)Point.x;
                minY = (float)Point.y;
                maxX = (float)Point.x;
                maxY = (float)Point.y;
            }

            if (minX > (float)Point.x)
            {
                minX = (float)Point.x;
            }

            if (minY > (float)Point.y)
            {
                minY = (float)Point.y;
            }

            if (maxX < (float)Point.x)
            {
                maxX = (float)Point.x;
            }

            if (maxY < (float)Point.y)
            {
                maxY = (float)Point.y;
            }
        }

        // minX + (maxX - minX) / 2 is the midpoint of each range. The coordinates are cast to
        // float, so any precision beyond float is lost.
        float x = minX + (maxX - minX) / 2f;
        float y = minY + (maxY - minY) / 2f;
        return new Vector2(x, y);
    }
}
