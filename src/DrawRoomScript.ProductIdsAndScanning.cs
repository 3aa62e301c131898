using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Rebuilds houseLayoutProIDs from scratch with every product ID still in use: room ceilings
    /// and floors, trims, wall faces, wall panel strips, doors, windows, holes, placed products and
    /// sub-textures. Entries with DeleteStatus 1 are skipped. When isSaveProgram is false,
    /// createProToUsed is also called for the IDs; the list itself is filled the same way in both
    /// modes.
    /// </summary>
    private void addHouseLayoutProductIDToList(bool isSaveProgram)
    {
        ShareMethods.shareMethods.AddLogStrMessage("addHouseLayoutProductIDToList  statr  isSaveProgram =" + isSaveProgram);
        // The list is cleared first so IDs from deleted items don't carry over from an earlier
        // run. The Contains checks below keep each ID only once.
        ShareMethods.currentProgramData.houseLayoutProIDs.Clear();

        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
        {
            if (roomDto == null || roomDto.DeleteStatus == 1)
            {
                continue;
            }

            // A product ID counts only when it is non-null, non-empty and not "0". The same
            // three-part test is repeated for every texture field below.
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

            // Each trim may carry its own floor texture, and both IDs are collected.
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

            // A wall is shared by two rooms. Only the face that belongs to this room is collected,
            // so a face textured by the neighbouring room is picked up when that room is visited.
            foreach (string wallGUID in roomDto.WallGUIDList)
            {
                RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                if (roomWallDto == null)
                {
                    continue;
                }

                RoomDto RightRoom = null;
                RoomDto leftRoom = null;
                // Get2DWallMeshInRoom reports which room lies on each side of the wall. The right
                // room maps to face A (1) and the left room to face B (2). If neither side is this
                // room, leftOrRightWall stays 0 and no face IDs are taken, though the strip list
                // below is still scanned.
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

                // Strip entries are tagged with their face by WallMeshName, compared
                // case-insensitively. Only entries on the face owned by this room are kept, so
                // each strip is counted through one room only.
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

        // Doors, windows and holes are read from the global wall list rather than per room, so an
        // opening is collected once even when both rooms share the wall.
        foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }

            if (item.WallDoorList != null && item.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto item2 in item.WallDoorList)
                {
                    if (item2 == null || item2.DeleteStatus == 1)
                    {
                        continue;
                    }

                    // Only IsNullOrEmpty is checked here, so an opening ID of "0" would still be
                    // added. createProToUsed below is called whether or not the ID passed this
                    // check.
                    if (!string.IsNullOrEmpty(item2.doorProductID) && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item2.doorProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item2.doorProductID);
                    }


                    if (!isSaveProgram)
                    {
                        ShareMethods.shareMethods.createProToUsed(item2.doorProductID);
                    }

                }
            }

            if (item.WallWindowList != null && item.WallWindowList.Count > 0)
            {
                foreach (RoomWallWindowDto item3 in item.WallWindowList)
                {
                    if (item3 == null || item3.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(item3.doorProductID) && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item3.doorProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item3.doorProductID);
                    }

                    if (!isSaveProgram)
                    {
                        ShareMethods.shareMethods.createProToUsed(item3.doorProductID);
                    }

                }
            }

            if (item.WallHoleList != null && item.WallHoleList.Count > 0)
            {
                foreach (RoomWallHoleDto item4 in item.WallHoleList)
                {
                    if (item4 == null || item4.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(item4.doorProductID) && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item4.doorProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item4.doorProductID);
                    }

                    if (!isSaveProgram)
                    {
                        ShareMethods.shareMethods.createProToUsed(item4.doorProductID);
                    }
                }
            }
        }

        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }

            // The column trims, texture and strip IDs are nested under the product ID check, so
            // they are only collected when the product itself has a usable ID.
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

                // These extra IDs are added to the list only; createProToUsed is not called for
                // them even when isSaveProgram is false.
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

                if ((object)item.zhuZiYaoXianList != null && item.zhuZiYaoXianList.Count > 0)
                {
                    foreach (YaoXianDto item2 in item.zhuZiYaoXianList)
                    {
                        // Strip entries here are kept only when DeleteStatus is exactly 0. The
                        // other loops skip only status 1.
                        if (item2 != null && item2.DeleteStatus == 0)
                        {
                            if (item2.YaoXianTex.ProductID != null && item2.YaoXianTex.ProductID != string.Empty && item2.YaoXianTex.ProductID != "0" && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item2.YaoXianTex.ProductID))
                            {
                                ShareMethods.currentProgramData.houseLayoutProIDs.Add(item2.YaoXianTex.ProductID);
                            }

                            if (item2.WallTex != null && item2.WallTex.ProductID != null && item2.WallTex.ProductID != string.Empty && item2.WallTex.ProductID != "0" && !ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item2.WallTex.ProductID))
                            {
                                ShareMethods.currentProgramData.houseLayoutProIDs.Add(item2.WallTex.ProductID);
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

            // Sub-textures in category 22270 are skipped when they have no GuiZaoNiTuAnImageURL.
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
    /// Scans every point and returns the last one whose gUID matches, or null when none match.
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
    /// Counts the walls that use the point as either end. A wall that starts and ends at the same
    /// point counts once.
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
    /// Returns the same walls that GetScanningPointUsedWallNum counts, in WallList order. The list
    /// is empty when the point is unused.
    /// </summary>
    private List<ScanningWallDto> GetScanningPointUsedWall(ScanningDto scaningDto, string pointGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWall  start");
        List<ScanningWallDto> list = new List<ScanningWallDto>();
        foreach (ScanningWallDto item in scaningDto.WallList)
        {
            if (item.BeginPointGUID == pointGUID || item.EndPointGUID == pointGUID)
            {
                list.Add(item);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWall  end");
        return list;
    }

    /// <summary>
    /// Empties the point, wall and room data and destroys the drawn objects under the lines, points
    /// and floors parents.
    /// </summary>
    public void clearOpenCVData()
    {
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  start");

        ShareMethods.currentProgramData.WallList.Clear();
        ShareMethods.currentProgramData.PointList.Clear();
        ShareMethods.currentProgramData.RoomList.Clear();

        DrawHouseV2SenseController.Instance.clearAllData();

        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  1");

        // Object.Destroy only takes effect at the end of the frame, so childCount and the child
        // indices stay fixed while the loop runs and no child is skipped. Only children whose
        // names are longer than 20 characters are removed; children with shorter names are left in
        // place.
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
            // "DefGObj_horizontalLine" is longer than 20 characters, so it is named here
            // explicitly to keep it.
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
        // Builds the plan from scanned JSON in several steps: flip and centre the points, scale
        // them, create walls, draw them, then place openings on the walls they lie on. If the JSON
        // fails to parse, a toast is shown and the method returns before the final 3D, undo and
        // loading steps.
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
                // The Y sign is flipped before the centre is computed, so the centre is found in
                // the flipped space and the plan is centred correctly after the flip.
                point.y = (0f - point.y);
            }

            Vector2 scaningPointCenter = GetScaningPointCenter(scanningDtoV.PointList);
            // num is the divisor applied to the offsets from the centre. When rulerperPixel is
            // below Scale, num = rulerperPixel / Scale. For example, with rulerperPixel 0.5 and
            // Scale 1, num = 0.5 and an offset of 40 becomes 80. Otherwise num = rulerperPixel /
            // 2. For example, with rulerperPixel 4, num = 2 and an offset of 40 becomes 20. A
            // rulerperPixel of 0 gives num 0 and infinite coordinates.
            float num = (float)ShareMethods.currentProgramData.Scale;
            if (scanningDtoV.rulerperPixel < num)
            {
                num = scanningDtoV.rulerperPixel / num;
            }
            else
            {
                num = scanningDtoV.rulerperPixel / 2f;
            }

            foreach (ScanningPointDtoV2 point2 in scanningDtoV.PointList)
            {
                // Each point is moved so the bounding-box centre sits at the origin, then divided
                // by num. The scan points are overwritten with these values before RoomPointDto
                // copies them.
                Vector3 vector = new Vector3((float)(point2.x - scaningPointCenter.x) / num, 0f, (float)(point2.y - scaningPointCenter.y) / num);
                point2.x = vector.x;
                point2.y = vector.z;
                RoomPointDto item = RoomPointDto.CreatePointByScaningPoint(point2);
                ShareMethods.currentProgramData.PointList.Add(item);
            }

            foreach (ScanningWallDtoV2 wall in scanningDtoV.WallList)
            {
                // Walls refer to points only by GUID, so all points must be added before any wall
                // is created.
                RoomWallDto item2 = RoomWallDto.CreateWallByStartAndEndPointGUID(wall.BeginPointGUID, wall.EndPointGUID);
                ShareMethods.currentProgramData.WallList.Add(item2);
            }

            // Drawing runs only when both points and walls exist. Openings are still processed
            // afterwards against whatever walls are present.
            if (ShareMethods.currentProgramData.PointList.Count > 0 && ShareMethods.currentProgramData.WallList.Count > 0)
            {
                foreach (RoomPointDto point3 in ShareMethods.currentProgramData.PointList)
                {
                    DrawHouseImage.current.CreatePointGObj(point3, new Vector3((float)point3.x, (float)point3.y, 0f), true);
                }

                DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            }

            foreach (ScanningWallDtoV2 doorWindow in scanningDtoV.DoorWindowList)
            {
                RoomWallDto roomWallDto = null;
                RoomPointDto pointDataByGUID = ShareMethods.GetPointDataByGUID(doorWindow.BeginPointGUID);
                RoomPointDto pointDataByGUID2 = ShareMethods.GetPointDataByGUID(doorWindow.EndPointGUID);
                if (pointDataByGUID == null || pointDataByGUID2 == null)
                {
                    continue;
                }

                double DistancePointToStart = 0.0;
                int num2 = 0;
                // The first wall whose segment contains both ends of the opening is used, and
                // later walls are not checked. If no wall qualifies, the opening is dropped.
                foreach (RoomWallDto wall2 in ShareMethods.currentProgramData.WallList)
                {
                    RoomPointDto pointDataByGUID3 = ShareMethods.GetPointDataByGUID(wall2.BeginPointGUID);
                    RoomPointDto pointDataByGUID4 = ShareMethods.GetPointDataByGUID(wall2.EndPointGUID);
                    if (pointDataByGUID3 == null || pointDataByGUID4 == null)
                    {
                        continue;
                    }

                    if (shareMathD.CheckPointInSegment(pointDataByGUID3.MyV2(), pointDataByGUID4.MyV2(), pointDataByGUID.MyV2()) && shareMathD.CheckPointInSegment(pointDataByGUID3.MyV2(), pointDataByGUID4.MyV2(), pointDataByGUID2.MyV2()))
                    {
                        roomWallDto = wall2;
                        Vector2 centerPoint = shareMathD.GetCenterPoint(pointDataByGUID.MyV2(), pointDataByGUID2.MyV2());
                        // DistancePointToStart runs from the wall's begin point to the opening's
                        // midpoint. num2 is the opening width times 10, floored. For example, a
                        // width of 1.23 gives 12.
                        DistancePointToStart = Vector2.Distance(centerPoint, pointDataByGUID3.MyV2());
                        num2 = Mathf.FloorToInt(Vector2.Distance(pointDataByGUID.MyV2(), pointDataByGUID2.MyV2()) * 10f);
                        break;
                    }
                }

                if (roomWallDto != null)
                {
                    // Each list is created if it is null, so the Add calls below cannot fail on a
                    // wall that never had openings.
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

                    // Both window types are normalised to the plain window type and placed at a
                    // fixed height of 90. The size string is the width followed by fixed parts,
                    // for example "12_200_1500".
                    if (doorWindow.Type == "窗" || doorWindow.Type == "飘窗")
                    {
                        string assetWH = num2 + "_200_1500";
                        double Height = 90.0;
                        doorWindow.Type = "窗";
                        RoomWallWindowDto roomWallWindowDto = RoomWallWindowDto.CreateWinByScaningData(roomWallDto.gUID, doorWindow.Type, DistancePointToStart, assetWH, Height);
                        roomWallDto.WallWindowList.Add(roomWallWindowDto);
                        DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(roomWallDto, null, roomWallWindowDto, doorWindow, Vector2.zero, Vector2.zero);
                    }
                    else if (doorWindow.Type == "门" || doorWindow.Type == "入户门")
                    {
                        string assetWH2 = num2 + "_200_2200";
                        RoomWallDoorDto roomWallDoorDto = RoomWallDoorDto.CreateDoorByScaningData(roomWallDto.gUID, doorWindow.Type, DistancePointToStart, assetWH2);
                        roomWallDto.WallDoorList.Add(roomWallDoorDto);
                        DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(roomWallDto, roomWallDoorDto, null, doorWindow, Vector2.zero, Vector2.zero);
                    }
                }
            }

            // The rooms are built only after all walls and openings are in place.
            DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        }

        // These steps run whether or not the JSON produced data: centring the 3D view, ending the
        // draw, marking 2D undo history as present, and setting the loading state to "0".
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
        bool flag = true;
        float num = 0f;
        float num2 = 0f;
        float num3 = 0f;
        float num4 = 0f;
        foreach (ScanningPointDtoV2 Point in PointList)
        {
            // The first point seeds all four bounds, so no sentinel values are needed.
            if (flag)
            {
                flag = false;
                num = (float)Point.x;
                num2 = (float)Point.y;
                num3 = (float)Point.x;
                num4 = (float)Point.y;
            }

            if (num > (float)Point.x)
            {
                num = (float)Point.x;
            }

            if (num2 > (float)Point.y)
            {
                num2 = (float)Point.y;
            }

            if (num3 < (float)Point.x)
            {
                num3 = (float)Point.x;
            }

            if (num4 < (float)Point.y)
            {
                num4 = (float)Point.y;
            }
        }

        float x = num + (num3 - num) / 2f;
        float y = num2 + (num4 - num2) / 2f;
        return new Vector2(x, y);
    }
}
