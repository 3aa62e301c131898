/*
 * Turns a product dragged into the scene into a scene change, and builds or refreshes a floor
 * border ring (BoDaXian) inside a room. CreateDragProduct picks a builder from the product's
 * proSort, or from the sculpture editor while its edit view is open, and then shows a first-drag
 * prompt. For a border product, CreateBoDaXianData records the target room in
 * ShareMethods.currentClickRoomGUID and the product in the boDaXianProductDto field, and starts a
 * texture download. autoCreateBoDaXianData later reads both to compute the ring polygon, fill a
 * BoDaXianDto, attach it to the room and build its object. RefulshBoDaXian redraws an existing
 * ring's walls, area, floor mesh, point markers and attached custom images after its data has
 * changed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Newtonsoft.Json;
using GaiaDrawingEnginee;

//下载以及生成产品脚本
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Sends a dropped product to the builder for its proSort and then shows a prompt the first few
    /// times a product is dragged. curHitObj and curHitPoint are the object and point under the
    /// drop; is3D tells which view the drop came from and which prompt counter is used.
    /// </summary>
    public void CreateDragProduct(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage(("CreateDragProduct proDto.proSort == " + proDto.proSort + " productID =" + proDto.ID + " productName =" + proDto.Name) + " is3D =" + is3D);

        // While the sculpture ceiling editor's edit view is open, that editor takes every drop and
        // none of the room builders below run; the prompt step at the end still runs.
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView() == true)
        {
            // Only defaultGuiZaoNiSuCai reaches a different method here; the product, material and
            // default cases all call CreateGuiZaoNiShangPinAndCaiZhi.
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    EditSculptureFurredCeiling.Instance.CreateGuiZaoNiShangPinAndCaiZhi(proDto, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultGuiZaoNiSuCai:
                    EditSculptureFurredCeiling.Instance.CreateGuiZaoNiSuCai(proDto, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultGuiZaoNiCaiZhi:
                    EditSculptureFurredCeiling.Instance.CreateGuiZaoNiShangPinAndCaiZhi(proDto, curHitObj, curHitPoint);
                    break;
                default:
                    EditSculptureFurredCeiling.Instance.CreateGuiZaoNiShangPinAndCaiZhi(proDto, curHitObj, curHitPoint);
                    break;
            }
        }
        else
        {
            // Sorts listed together share one builder, and any sort not listed falls back to
            // CreateProductData, the same as ordinary furniture.
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultMenID:
                    CreateDoorData(proDto, is3D, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defultYangTai:
                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultLuoDiChuangID:
                    CreateWinData(proDto, is3D, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultWallHole:
                    CreateHoleData(proDto, is3D, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultQiangZhuanID:
                case ProduceSortList.defaultQiangZhiID:
                case ProduceSortList.defaultZhengQiang:
                    ModificationWallPaperAllOrSingle(proDto, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultTiJiaoXian:
                case ProduceSortList.defaultDingXian:
                    CreateTiJiaoXianAndDingXianAllOrSingle(proDto, is3D, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultDiBanID:
                case ProduceSortList.defaultDiZhuanID:
                    ModificationFloorData(proDto, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultTianHuaBanID:
                    ModificationTianHuaBanData(proDto, curHitObj);
                    break;
                case ProduceSortList.defaultPinHua:
                case ProduceSortList.defaultCommon:
                case ProduceSortList.defaultBedID:
                case ProduceSortList.defaultShiPinID:
                case ProduceSortList.defaultDiTanID:
                case ProduceSortList.defaultHuanRaoZhuo:
                case ProduceSortList.defaultHuanRaoYi:
                    CreateProductData(proDto, is3D, curHitObj, curHitPoint);
                    break;
                // Border products are not built here; CreateBoDaXianData only prepares the room
                // and the texture, and the ring is built later by autoCreateBoDaXianData.
                case ProduceSortList.defaultBoDaXian:
                    CreateBoDaXianData(proDto, is3D, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultYaoXian:
                    CreateYaoxianAllOrSingle(proDto, is3D, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultDingQi:
                case ProduceSortList.defaultKouBan:
                    ModificationDingQi(proDto, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    CreateProductGZNDataWithAllWall(proDto, is3D, curHitObj, curHitPoint);
                    break;
                default:
                    CreateProductData(proDto, is3D, curHitObj, curHitPoint);
                    break;
            }
        }


        // The prompt counters live on the 3D and 2D view scripts, so they are kept per view rather
        // than per product.
        if (is3D == true) //拖拽话的地方 如果是3D的话直接在这里判断是否要下架可见
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct is3D");
            // In 3D the prompt is shown at most three times (counter 0, 1, 2). The counter is
            // raised after the call inside the try, so a throwing call is logged and does not
            // count as shown.
            if (CHouse3D.cHouse3D.recordProductNumber < 3)
            {
                try
                {
					CSencesController.Instance.fnLeftDragPro3DDont();
                    CHouse3D.cHouse3D.recordProductNumber++;
                }
                catch (Exception ex)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct is3D catch error = " + ex.Message);
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct is2D");
            // In 2D the prompt is shown only once, while the counter is still 0.
            if (DrawRoomScript.drawRoomScript.recordProductNumber == 0)
            {
                try
                {
                    CSencesController.Instance.fnFristLeftDragProDont();
                    DrawRoomScript.drawRoomScript.recordProductNumber++;
                }
                catch (Exception ex)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct is2D catch error = " + ex.Message);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct end");
    }

    //产品大形象--拖动下载
    private void CreateBoDaXianData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        // Prepares a dragged border product. It needs a hit object to find the room. It stores the
        // product for autoCreateBoDaXianData, starts the texture download and raises the 3D
        // download counter.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianData start");
        // A drop on empty space adds nothing. fnDragProDontAdd(true) shows the refusal and false
        // clears it, so every valid drop resets the message.
        if (curHitObj == null)
        {
            //提示：带波打线的产品只能拖动添加到户型的墙体上。
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        else
        {
            CSencesController.Instance.fnDragProDontAdd(false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateBoDaXianData begin");

        // A drop on an existing border region gets its room from that region's BoDaXianDto GUID.
        // Any other hit object's name is taken as the room GUID, so a hit on an object not named
        // after a room leads autoCreateBoDaXianData to find no room and return.
        if (curHitObj.CompareTag("boDaXianFenQu") == true) {
            ShareMethods.currentClickRoomGUID =  ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(
                curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
        } else {
            ShareMethods.currentClickRoomGUID = curHitObj.name;
        }

		ShareMethods.shareMethods.AddLogStrMessage ("CreateBoDaXianData end");

        // This field is the only way the product reaches autoCreateBoDaXianData, which reads its
        // texture URL, ID and corner data, so it has to be set before that method runs.
        boDaXianProductDto = proDto;
		// Only the floor texture URL and the product are passed; the other slots are left as zero
		// or null.
		DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, 0,
			null, 0, null, 0, null, null, proDto);

        // In the macOS editor the ring is built at once with "150_0", which is width 150 and wall
        // distance 0, instead of waiting for the value that is otherwise passed in later.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            autoCreateBoDaXianData("150_0");
        }

		// The shared 3D load counter is raised and reported for every border drop that reaches
		// here.
		ShareMethods.my3DProductTheCurrentLoad++;
		CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);

		CSencesController.Instance.fnCreateBoDaXianMessage();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianData end");
    }

    /// <summary>
    /// Builds a border ring in the room named by ShareMethods.currentClickRoomGUID. cValue is
    /// "width_distanceWall", for example "150_0". The ring is built only if the room's narrowest
    /// inner spacing is at least distanceWall; otherwise a "MaxWall_" toast reports the limit.
    /// </summary>
    public void autoCreateBoDaXianData(string cValue)
    {
        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData");
        // The first part is the width and the second is the distance from the wall. A value with
        // no underscore makes tmpVals[1] throw IndexOutOfRange.
        string[] tmpVals = cValue.Split('_');

        float distanceWall = float.Parse(tmpVals[1]);
        float width = float.Parse(tmpVals[0]);

        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 1");

        List<BoDaXianDto> boDaXianLists = new List<BoDaXianDto>();
        List<List<Vector2>> wallWhDists = new List<List<Vector2>>();
        // An unknown room returns silently, with no toast and no change to the room.
        RoomDto tmpRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (tmpRoomDto == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData2");
        // For each live room point, measures its perpendicular distance to each live wall that
        // does not end at that point. The smallest of these gives the room's narrowest inner span.
        List<float> distances = new List<float>();
        for (int j = 0; j < tmpRoomDto.PointGUIDList.Count; j++)
        {
            RoomPointDto tmpRoomPointDto = ShareMethods.GetPointDataByGUID(tmpRoomDto.PointGUIDList[j]);
            if (tmpRoomPointDto == null)
            {
                continue;
            }

            if (tmpRoomPointDto.DeleteStatus == RoomPointDto.DeleteStatusConst.NonDelete)
            {
                for (int k = 0; k < tmpRoomDto.WallGUIDList.Count; k++)
                {
                    RoomWallDto wallData = ShareMethods.GetWallDataByGUID(tmpRoomDto.WallGUIDList[k]);
                    if (wallData == null)
                    {
                        continue;
                    }
                    if (wallData.DeleteStatus != RoomWallDto.DeleteStatusConst.NonDelete)
                    {
                        continue;
                    }

                    // A wall ending at this point would give a distance of zero, so it is skipped.
                    if (wallData.BeginPointGUID == tmpRoomPointDto.gUID
                        || wallData.EndPointGUID == tmpRoomPointDto.gUID)
                    {
                        continue;
                    }

                    RoomPointDto beginPointData = ShareMethods.GetPointDataByGUID(wallData.BeginPointGUID);
                    RoomPointDto endPointData = ShareMethods.GetPointDataByGUID(wallData.EndPointGUID);

                    //空值检查
                    if (beginPointData == null || endPointData == null)
                    {
                        continue;
                    }

                    Vector2 beginPoint = new Vector2((float)beginPointData.x, (float)beginPointData.y);
                    Vector2 endPoint = new Vector2((float)endPointData.x, (float)endPointData.y);
                    Vector2 tmpPoint = new Vector2((float)tmpRoomPointDto.x, (float)tmpRoomPointDto.y);

                    if (Vector2.Distance(beginPoint, endPoint) < 0.01f)
                    {
                        continue;
                    }

                    // When ThreePointInLine reports the point on the wall's own line, its distance
                    // is zero or meaningless, so the wall is skipped.
                    if (DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(beginPoint, endPoint, tmpPoint) == true)
                    {
                        continue;
                    }

                    // The distance is halved and converted with furnitureScale. Values of 1 or
                    // less are dropped, so touching or nearly touching geometry cannot force the
                    // limit to zero.
                    float insetDistance = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(beginPoint, endPoint, tmpPoint) / 2.0f * ShareMethods.furnitureScale;
                    if (insetDistance > 1)
                    {
                        distances.Add(insetDistance);
                    }

                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 3");

        // wallMiniLength is the smallest kept distance, truncated to int, or 10 when none was
        // kept. Example: distances 250.7 and 180.3 give 180.
        int wallMiniLength = 10;
        if (distances.Count > 0)
        {
            for (int k = 0; k < distances.Count; k++)
            {
                if (k == 0)
                {
                    wallMiniLength = (int)distances[0];
                }
                else
                {
                    if (wallMiniLength > distances[k])
                    {
                        wallMiniLength = (int)distances[k];
                    }
                }
            }
            if (wallMiniLength < 0)
            {
                wallMiniLength = 10;
            }

        }


        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 4");

        // With a limit of 180, "150_0" passes (0 <= 180), while "150_200" fails and shows the
        // toast "MaxWall_180".
        if (wallMiniLength >= distanceWall)
        {
            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 5");

            List<string> bodaxianStr = new List<string>();
            List<Vector2> boDaXianPoints = new List<Vector2>();
            GaiaDrawingEnginee.GaiaRoom room = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(tmpRoomDto.gUID);
            // Provider type 2 with a matching GaiaRoom offsets the room outline through
            // CadDrawHelp. Every other case builds corners from the per-wall offset edges below.
            if (ShareMethods.currentProgramData.basicsProviderType == 2 && room != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 6");

                List<Vector3> points = new List<Vector3>();
                List<GaiaDrawingEnginee.GaiaPoint> gps = room.GetPoints();
                for (int i = 0; i < gps.Count; i++)
                {
                    GaiaPoint gp = gps[i];
                    points.Add(gp.ToVector3());
                }

                // The offset uses integer division: "150_0" gives -((0/10) + (150/10/2)) = -(0 +
                // 7) = -7, so odd tenths of the width are lost.
                int distanceWall2 = int.Parse(tmpVals[1]);
                int width2 = int.Parse(tmpVals[0]);
                CadDrawHelp drawHelp = new CadDrawHelp(null, -((distanceWall2 / 10) + (width2 / 10 / 2)));

                List<Vector3> kzs = drawHelp.KuozhanDuoBianXing(points);
                // Near-straight corners are removed only when the offset outline has more than
                // three points, so a triangle or smaller is kept as it is.
                if (kzs.Count > 3)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 7");

                    List<int> removeIndex = new List<int>();
                    for (int i = 0; i < kzs.Count; i++)
                    {
                        Vector2 p = new Vector2(kzs[i].x, kzs[i].z);
                        Vector2 before = Vector2.zero;
                        Vector2 after = Vector2.zero;
                        if (i == kzs.Count - 2)
                        {
                            //取第i个和第i+1个之间的距离
                            before = new Vector2(kzs[i + 1].x, kzs[i + 1].z);
                            after = new Vector2(kzs[0].x, kzs[0].z);
                        }
                        else if (i == kzs.Count - 1)
                        {
                            //取第i个和第0个之间的距离
                            before = new Vector2(kzs[0].x, kzs[0].z);
                            after = new Vector2(kzs[1].x, kzs[1].z);
                        }
                        else
                        {
                            before = new Vector2(kzs[i + 1].x, kzs[i + 1].z);
                            after = new Vector2(kzs[i + 2].x, kzs[i + 2].z);
                        }

                        float cornerAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(before, p, after);
                        // An angle within 2 degrees of 0 or 180 (mod 180) means the corner is
                        // almost straight, so the middle point adds no shape. Its index i+1 (0 after
                        // the last point) is recorded, not i, because the angle is measured at p
                        // between the next two points.
                        if (cornerAngle % 180f < 2 || Mathf.Abs(180 - cornerAngle % 180f) < 2)
                        {
                            //过于接近平角，需要移除点
                            removeIndex.Add((i + 1) % kzs.Count);

                        }

                    }

                    if (removeIndex.Count > 0)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 8");
                        // Removal runs from the highest recorded index down so earlier removals do
                        // not shift the indices still waiting.
                        removeIndex.Sort();
                        for (int i = removeIndex.Count - 1; i >= 0; i--)
                        {
                            int idx = removeIndex[i];
                            if (idx >= 0)
                            {
                                kzs.RemoveAt(idx);
                            }
                        }
                    }
                }

                // The offset outline lies in the x-z plane, so z becomes the 2D y coordinate.
                foreach (Vector3 v in kzs)
                {
                    Vector2 p = new Vector2(v.x, v.z);
                    boDaXianPoints.Add(p);
                }

                ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 9");
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 10");
                // Handles one wall at a time and keeps, for each wall, the two corners of its
                // offset edge that face this room. This ring of edges is later closed into
                // corners.
                for (int tmpWallInRoom = 0; tmpWallInRoom < tmpRoomDto.WallGUIDList.Count; tmpWallInRoom++)
                {
                    RoomWallDto tmpWallDto = ShareMethods.GetWallDataByGUID(tmpRoomDto.WallGUIDList[tmpWallInRoom]);
                    // Only walls marked Deleted are skipped here, so any other non-live status
                    // still takes part.
                    if (tmpWallDto.DeleteStatus == RoomWallDto.DeleteStatusConst.Deleted)
                    {
                        continue;
                    }

                    RoomPointDto beginPointDto = null;
                    RoomPointDto endPointDto = null;
                    ShareMethods.GetWallBeginAndEndPoint(tmpWallDto, out beginPointDto, out endPointDto);

                    Vector2 beginPoint = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
                    Vector2 endPoint = new Vector2((float)endPointDto.x, (float)endPointDto.y);

                    if (Vector2.Distance(beginPoint, endPoint) < 0.01f)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 11");
                        continue;
                    }

                    // getp is given the distance from the wall line: distanceWall plus half the
                    // width plus 50, each divided by furnitureScale. Its result must hold at least
                    // four points, because indices 0 to 3 are read below.
                    Vector2[] tmpPoints = DrawRoomScript.drawRoomScript.shareMathD.getp(
                        beginPoint,
                        endPoint,
                        distanceWall / ShareMethods.furnitureScale + width / ShareMethods.furnitureScale / 2.0f + 100.0f / ShareMethods.furnitureScale / 2.0f);
                    List<Vector2> wallWhDist = new List<Vector2>();

                    //获取墙板缝的具体信息
                    GameObject tmpWallGo = ShareMethods.getWallObjectByGUID(tmpWallDto.gUID);
                    GameObject wallMesh_A = ShareMethods.GetSubGameObjectBySubName(tmpWallGo, "WallMesh_A");
                    GameObject wallMesh_B = ShareMethods.GetSubGameObjectBySubName(tmpWallGo, "WallMesh_B");

                    RoomDto wallMesh_A_RoomInfo = ShareMethods.GetWallMeshInRoom(tmpWallDto, wallMesh_A);
                    RoomDto wallMesh_B_RoomInfo = ShareMethods.GetWallMeshInRoom(tmpWallDto, wallMesh_B);

                    // Mesh A's room takes points 3 then 2, and mesh B's room takes points 0 then
                    // 1. Each wall list therefore starts with the offset edge on this room's side,
                    // and holds four points if both sides face the room.
                    if (wallMesh_A_RoomInfo != null && wallMesh_A_RoomInfo.gUID == tmpRoomDto.gUID)
                    {
                        wallWhDist.Add(tmpPoints[3]); wallWhDist.Add(tmpPoints[2]);
                    }
                    if (wallMesh_B_RoomInfo != null && wallMesh_B_RoomInfo.gUID == tmpRoomDto.gUID)
                    {
                        wallWhDist.Add(tmpPoints[0]); wallWhDist.Add(tmpPoints[1]);
                    }

                    // Empty lists are added as well, so a wall that faces neither side still fills
                    // a slot and stops its neighbours from being joined across it.
                    wallWhDists.Add(wallWhDist);

                    ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 11");
                }

                //5.开始遍历每一面墙壁的子矩形的地板缝点
                if (wallWhDists.Count > 0)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 12");
                    // Consecutive entries of WallGUIDList are treated as neighbouring walls, and
                    // the last wall wraps to the first. Each pair adds one corner, and a pair is
                    // skipped when either list has fewer than two points.
                    for (int i = 0; i < wallWhDists.Count; i++)
                    {
                        List<Vector2> tmpList = wallWhDists[i];
                        List<Vector2> otherList;
                        if (i == wallWhDists.Count - 1)
                        {
                            otherList = wallWhDists[0];
                        }
                        else
                        {
                            otherList = wallWhDists[i + 1];
                        }

                        if (tmpList.Count < 2 || otherList.Count < 2)
                        {
                            continue;
                        }

                        // If this edge's end already meets the next edge's start within 0.01, that
                        // point is the corner. Otherwise the corner is where the two edges cross,
                        // as found by GetSegmentIntersection.
                        if (Vector2.Distance(tmpList[1], otherList[0]) < 0.01f)
                        {
                            boDaXianPoints.Add(tmpList[1]);
                        }
                        else
                        {
                            Vector2 newPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(
                                tmpList[0],
                                tmpList[1],
                                otherList[0],
                                otherList[1]);
                            boDaXianPoints.Add(newPoint);
                        }
                    }
                }
            }


            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 13");
            // The corner list goes through deleteSameAxieInThreePoints before it is stored. Each
            // corner is then written as "x_y", and both the point DTOs and the area are built from
            // these strings.
            boDaXianPoints = ShareMethods.shareMethods.deleteSameAxieInThreePoints(boDaXianPoints);
            for (int i = 0; i < boDaXianPoints.Count; i++)
            {
                bodaxianStr.Add(boDaXianPoints[i].x + "_" + boDaXianPoints[i].y);

            }
            // tmpPointList is read back from the same strings, so the area uses exactly the stored
            // coordinates.
            List<Vector2> tmpPointList = getBoDaXianPoints(bodaxianStr);

            //计算波打线面积
            float area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(tmpPointList.ToArray());

            BoDaXianDto boDaXianData = new BoDaXianDto();
            // Every new record here gets its own new GUID: the ring, its textures and each of its
            // walls.
            boDaXianData.GUID = System.Guid.NewGuid() + "";
            // The point DTOs are given the new ring so that they can refer to its GUID.
            List<BoDaXianPointDto> boDaXianPointDtos = getBoDaXianPointsDto(bodaxianStr, boDaXianData);

            boDaXianData.RoomGUID = tmpRoomDto.gUID;
            boDaXianData.DeleteStatus = BoDaXianDto.DeleteStatusConst.NonDelete;
            boDaXianData.MyType = BoDaXianDto.ParentType.BoDaXian;
            boDaXianData.Width = width;
            boDaXianData.DistanceWall = distanceWall;
            boDaXianData.BoDaXianPoints = boDaXianPointDtos;
            boDaXianData.Area = area;

            // The border texture comes from boDaXianProductDto, which CreateBoDaXianData sets.
            // Calling this method before any border drop leaves that field unset.
            if (boDaXianData.BoDaXianTex == null)
            {
                boDaXianData.BoDaXianTex = new MyTextureDto();
            }
            boDaXianData.BoDaXianTex.GUID = System.Guid.NewGuid() + "";
            boDaXianData.BoDaXianTex.ProductTexURL = boDaXianProductDto.FloorTexturedownloadURL;
            boDaXianData.BoDaXianTex.ProductID = boDaXianProductDto.ID;
            boDaXianData.BoDaXianTex.AroundCornerURL = boDaXianProductDto.AroundCornerURL;
            boDaXianData.BoDaXianTex.AroundCornerResourceSize = boDaXianProductDto.AroundCornerResourceSize;
            boDaXianData.BoDaXianTex.ParentGUID = boDaXianData.GUID;

            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 14");
            // Each point is joined to the next and the last back to the first, closing the ring.
            // Four points give four walls, the fourth running from point 3 to point 0.
            for (int i = 0; i < boDaXianData.BoDaXianPoints.Count; i++)
            {
                BoDaXianPointDto tmpDto = boDaXianData.BoDaXianPoints[i];
                BoDaXianPointDto otherDto = new BoDaXianPointDto();
                if (i == boDaXianData.BoDaXianPoints.Count - 1)
                {
                    otherDto = boDaXianData.BoDaXianPoints[0];
                }
                else
                {
                    otherDto = boDaXianData.BoDaXianPoints[i + 1];
                }
                BoDaXianWallDto boDaXianWall = new BoDaXianWallDto();
                boDaXianWall.BeginPointGUID = tmpDto.GUID;
                boDaXianWall.EndPointGUID = otherDto.GUID;
                boDaXianWall.DeleteStatus = BoDaXianWallDto.DeleteStatusConst.NonDelete;
                boDaXianWall.GUID = System.Guid.NewGuid() + "";
                boDaXianWall.ParentGUID = boDaXianData.GUID;

                if (boDaXianData.BoDaXianWalls == null)
                {
                    boDaXianData.BoDaXianWalls = new List<BoDaXianWallDto>();
                }

                boDaXianData.BoDaXianWalls.Add(boDaXianWall);
            }
            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 15");

            //检测是否有地板纹理
            if (boDaXianData.FloorTex == null)
            {
                boDaXianData.FloorTex = new MyTextureDto();
            }

            // A room with no floor texture gives the inner region the placeholder URL "default"
            // with no product, and a TexSize of "150_150" unless one is already set.
            if (tmpRoomDto.floorTextureID == null || tmpRoomDto.floorTextureID == string.Empty)
            {
                boDaXianData.FloorTex.ProductID = string.Empty;
                boDaXianData.FloorTex.ProductTexURL = "default" + "";
                boDaXianData.FloorTex.GUID = System.Guid.NewGuid() + "";

                if (boDaXianData.FloorTex.TexSize == string.Empty || boDaXianData.FloorTex.TexSize == null)
                {
                    boDaXianData.FloorTex.TexSize = "150_150";
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 16");
                boDaXianData.FloorTex.ProductID = tmpRoomDto.floorTextureID;
                boDaXianData.FloorTex.ProductTexURL = tmpRoomDto.floorTextureDownloadURL;
                boDaXianData.FloorTex.GUID = System.Guid.NewGuid() + "";


                // Otherwise the room's floor product, URL and layout (size, angle, offset) are
                // copied, so the inner region keeps looking like the room's floor. Size falls back
                // to "150_150" when it is empty.
                if (tmpRoomDto.FloorTex != null)
                {

                    if (tmpRoomDto.FloorTex.TexSize != string.Empty
                        && tmpRoomDto.FloorTex.TexSize != null)
                    {
                        boDaXianData.FloorTex.TexSize = tmpRoomDto.FloorTex.TexSize;
                    }
                    else
                    {
                        boDaXianData.FloorTex.TexSize = "150_150";
                    }


                    boDaXianData.FloorTex.TexAngle = tmpRoomDto.FloorTex.TexAngle;
                    boDaXianData.FloorTex.TexOffset = tmpRoomDto.FloorTex.TexOffset;
                }

            }
            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 17");
            if (tmpRoomDto.BoDaXianList == null)
            {
                tmpRoomDto.BoDaXianList = new List<BoDaXianDto>();
            }

            // The ring is added to the room's list before its object is built.
            tmpRoomDto.BoDaXianList.Add(boDaXianData);
            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 18");
            // The true flag is passed unchanged to CreateBoDaXianObj.
            CreateBoDaXianObj(boDaXianData, true);

        }
        else
        {
            // The toast key carries the limit, for example "MaxWall_180".
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("MaxWall_" + wallMiniLength, CSencesController.CommonToast.Normal);
        }
        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData end");
    }

    /// <summary>
    /// Redraws an existing ring after its points have changed. Wall line meshes and the inner floor
    /// region are rebuilt in 3D and 2D, the stored Area is recomputed, the floor texture layout is
    /// applied again, point markers are moved and rebuilt, and custom images on the ring are
    /// recreated in 3D. Null boDto skips all the redrawing.
    /// </summary>
    public void RefulshBoDaXian(BoDaXianDto boDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian start");
        if (boDto != null)
        {
            // Objects are found under the 3D and 2D border parents by the wall's GUID. A missing
            // 3D object is skipped.
            for (int i = 0; i < boDto.BoDaXianWalls.Count; i++)
            {
                GameObject boDaXianWallGo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDto.BoDaXianWalls[i].GUID);
                if (boDaXianWallGo != null)
                {
                    RefulshBoDaXianLineMesh(boDaXianWallGo, boDto.BoDaXianWalls[i], boDto);
                }

                GameObject boDaXianWallGo2D = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDto.BoDaXianWalls[i].GUID);
                RefulshBoDaXianLineMesh2D(boDaXianWallGo2D, boDto.BoDaXianWalls[i], boDto);
            }



            // The inner floor region is the child named with the ring's own GUID, in both the 3D
            // and the 2D parent.
            GameObject boDaXianFenqu = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDto.GUID);
            GameObject boDaXianFenqu2D = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDto.GUID);
            // The true flag gives the 3D point list and false the 2D one. Area is computed again
            // from the 3D list so it matches the moved points.
            List<Vector2> fenquVec = getBoDaXianPointsVec(boDto.BoDaXianPoints, true);
            List<Vector2> fenquVec2D = getBoDaXianPointsVec(boDto.BoDaXianPoints, false);

            //更新波打线面积
            boDto.Area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(fenquVec.ToArray());

            RefreshBoDaXianFenQu(boDaXianFenqu2D, fenquVec2D, false, false);
            ShareMethods.Refresh2DFloorMesh(boDaXianFenqu2D, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale);
            if (boDaXianFenqu != null)
            {
                RefreshBoDaXianFenQu(boDaXianFenqu, fenquVec, false, true);
                ShareMethods.Refresh3DFloorMesh(boDaXianFenqu, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian 1");
            // The floor texture step runs only when the ring has a floor product ID, and that
            // product decides how the mesh UVs are refreshed.
            if (boDto.FloorTex != null && boDto.FloorTex.ProductID != null && boDto.FloorTex.ProductID != string.Empty)
            {
                Products tmpProDto = CSencesController.Instance.fnGetProducts(boDto.FloorTex.ProductID);
                // Wood floors need only a mesh refresh at the default UV scale.
                if (tmpProDto.proSort == ProduceSortList.defaultDiBanID)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian 2");

                    if (boDaXianFenqu != null)
                    {
                        ShareMethods.Refresh3DFloorMesh(boDaXianFenqu, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
                    }
                    if (boDaXianFenqu2D != null)
                    {
                        ShareMethods.Refresh2DFloorMesh(boDaXianFenqu2D, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale);
                    }
                }
                else if (tmpProDto.proSort == ProduceSortList.defaultDiZhuanID)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian 3");
                    // Tiles whose numeric ID is above newDizhuanID take the new UV path. int.Parse
                    // throws on an ID that is not an integer, and older tiles get no extra step.
                    if (int.Parse(tmpProDto.ID) > ShareMethods.newDizhuanID)  //新地砖
                    {
                        RoomDto roomData = ShareMethods.GetRoomDtoDataByGUID(boDto.RoomGUID);
                        if (boDaXianFenqu != null)
                        {
                            // Each UV change is sent as a command string with a prefix: 0 for
                            // offset, 1 for size, 2 for angle. Offset and size are sent only when
                            // present.
                            if (boDto.FloorTex.TexOffset != null && boDto.FloorTex.TexOffset.Length > 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(boDaXianFenqu, "0_" + boDto.FloorTex.TexOffset);
                            }

                            if (boDto.FloorTex.TexSize != null && boDto.FloorTex.TexSize.Length > 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(boDaXianFenqu, "1_" + boDto.FloorTex.TexSize);
                            }

                            ShareMethods.SetNewFloorUVMeshChange(boDaXianFenqu, "2_" + boDto.FloorTex.TexAngle);
                        }

                        // The 2D mesh takes its tile scale from TexSize, so "150_150" gives 150 by
                        // 150.
                        string[] tmpStr = boDto.FloorTex.TexSize.Split('_');
                        ShareMethods.Refresh2DFloorMesh(boDaXianFenqu2D, (float)Convert.ToDouble(tmpStr[0]), (float)Convert.ToDouble(tmpStr[1]));

                    }
                    else  //老地砖
                    {

                    }
                }
            }


            // Each point marker is moved to its point's stored coordinates. Markers not found are
            // skipped.
            for (int i = 0; i < boDto.BoDaXianPoints.Count; i++)
            {
                GameObject boDaxianPointGo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDto.BoDaXianPoints[i].GUID);

                if (boDaxianPointGo != null)
                {
                    // The 3D marker uses X and Y divided by exceptNum and placed on x and z,
                    // keeping its height.
                    float x = (float)boDto.BoDaXianPoints[i].X / ShareMethods.exceptNum;
                    float y = (float)boDto.BoDaXianPoints[i].Y / ShareMethods.exceptNum;
                    boDaxianPointGo.transform.localPosition = new Vector3(x, boDaxianPointGo.transform.localPosition.y, y);
                }

                GameObject boDaxianPointGo2D = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDto.BoDaXianPoints[i].GUID);
                if (boDaxianPointGo2D != null)
                {
                    // The 2D marker uses the raw X and Y on x and y, keeping its depth, so 2D and
                    // 3D use different units.
                    float pointX = (float)boDto.BoDaXianPoints[i].X;
                    float pointY = (float)boDto.BoDaXianPoints[i].Y;

                    boDaxianPointGo2D.transform.localPosition = new Vector3(pointX, pointY, boDaxianPointGo2D.transform.localPosition.z);
                }
            }

            // 3D point objects are rebuilt only when the 3D region exists, while 2D point objects
            // are always rebuilt.
            if (boDaXianFenqu != null)
            {
                createBoDaXianPointObj(boDto);
            }
            createBoDaXianPointObj2D(boDto);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian 4");

        //判断是否含有贴图贴片在波打线上
        foreach (HouseUsedCustomImage houseUsedCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            // Custom images tied to this ring are found by their WallGUID matching the ring's
            // GUID. Null, deleted and JuZhong-type entries are skipped.
            if (houseUsedCustomImage == null)
            {
                continue;
            }

            if (houseUsedCustomImage.State == HouseUsedCustomImage.StateConst.Deleted
                || houseUsedCustomImage.ShowType == CustomImageType.JuZhong)
            {
                continue;
            }

            // A null boDto matches nothing here, so for null input this loop has no effect.
            if (boDto != null && houseUsedCustomImage.WallGUID == boDto.GUID)
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(houseUsedCustomImage, true));
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian end");
    }
}
