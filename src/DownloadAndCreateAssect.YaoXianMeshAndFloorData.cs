/*
 * Builds, removes and retextures wall and floor surfaces. CreateYaoXianOrFenQuMesh makes a strip
 * mesh a set distance in front of one face of a wall (wallmesh_a or wallmesh_b). The strip runs
 * between a bottom height taken from MarginFloor and a top height: MarginFloor plus Width for a
 * YaoXian, or the room height lowered to the next higher entry on the same face for a FenQu. It is
 * cut around doors, windows and holes, then gets a fresh MeshCollider and a UV refresh.
 * deleteYaoXian marks an entry deleted, destroys its objects, restarts CreateYaoXianGObj for live
 * lower entries on the same face, then calls CreateWinAndDoorWallMesh for the wall.
 * ModificationFloorData writes a product's texture data onto a room floor or a boDaXianFenQu
 * partition, saves the layout and starts a loading coroutine, unless a load for that target is
 * already waiting in waitingLoadDic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    //新建腰线或分区
    public void CreateYaoXianOrFenQuMesh(YaoXianDto cYaoXianDto, GameObject cYaoxianObj, RoomWallDto _wall, float cOffsetWallFront, bool isFenQu)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianOrFenQuMesh  start");
        // Both DTOs must be non-null; the method returns before touching any object otherwise, and
        // the diagnosis start message has already been logged by then.
        if (_wall == null || cYaoXianDto == null)
            return;
        // The room comes from the currently clicked room GUID, not from the wall, so the room
        // whose height is used is whichever room the user last clicked.
        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh begin");

        // The wall must already exist in the scene; if no object matches the wall's GUID nothing
        // is built and cYaoxianObj keeps its previous mesh.
        GameObject hitWall = ShareMethods.getWallObjectByGUID(_wall.gUID);
        if (hitWall == null)
            return;

        float cHouseHeight = ShareMethods.returnRoomHeight(_room);
        float cChangDUAll = 1;
        // For a YaoXian the strip height is Width divided by both exceptNum and furnitureScale; if
        // those two divisors multiplied to 1000, a Width of 150 would give a 0.15 high strip.
        float cDingXian = (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        if (isFenQu)
        {
            cDingXian = cHouseHeight - (float)(cYaoXianDto.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale - (float)(cYaoXianDto.Width) / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        }
        float offsetX = -0.01f;
        GameObject curMesh = null;
        // Any WallMeshName containing the letter "a" anywhere selects face a; every other name,
        // including an empty one, selects face b.
        if (cYaoXianDto.WallMeshName.Contains("a"))
            curMesh = ShareMethods.GetSubGameObjectBySubName(hitWall, "wallmesh_a");
        else
            curMesh = ShareMethods.GetSubGameObjectBySubName(hitWall, "wallmesh_b");

        if (curMesh == null)
            return;
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh hitWallMesh");

        // The face mesh's first two vertices are taken as its base line. getp offsets that line by
        // cOffsetWallFront and returns two candidate segments, points 0–1 and points 2–3, one on
        // each side.
        Vector3 hitBegin = curMesh.GetComponent<MeshFilter>().mesh.vertices[0];
        Vector3 hitEnd = curMesh.GetComponent<MeshFilter>().mesh.vertices[1];
        Vector2[] offsetSides = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(hitBegin.x, hitBegin.z), new Vector2(hitEnd.x, hitEnd.z), cOffsetWallFront);

        RoomPointDto bpoint = null;
        RoomPointDto epoint = null;

        ShareMethods.GetWallBeginAndEndPoint(_wall, out bpoint, out epoint);
        Vector2 wallBP = new Vector2((float)bpoint.x / ShareMethods.exceptNum, (float)bpoint.y / ShareMethods.exceptNum);
        Vector2 wallEP = new Vector2((float)epoint.x / ShareMethods.exceptNum, (float)epoint.y / ShareMethods.exceptNum);
        // The wall's centre line comes from the DTO begin and end points. The candidate whose
        // midpoint lies farther from that line is kept, so the strip sits out in front of the face
        // rather than inside the wall. Its y is set to 0 here; heights are applied below.
        Vector2 firstSideMid = (offsetSides[0] + offsetSides[1]) / 2;
        Vector2 secondSideMid = (offsetSides[3] + offsetSides[2]) / 2;
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallBP, wallEP, firstSideMid) > DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallBP, wallEP, secondSideMid))
        {
            hitBegin = new Vector3(offsetSides[0].x, 0, offsetSides[0].y);
            hitEnd = new Vector3(offsetSides[1].x, 0, offsetSides[1].y);
        }
        else
        {
            hitBegin = new Vector3(offsetSides[2].x, 0, offsetSides[2].y);
            hitEnd = new Vector3(offsetSides[3].x, 0, offsetSides[3].y);
        }
        // Bottom height of a YaoXian, in the same units as cDingXian; a FenQu overrides it further
        // down.
        float y = (float)(cYaoXianDto.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale;

        List<int> indexList = new List<int>();

        // Both components are added only when the MeshFilter is missing. An object that already
        // has a filter but no renderer gets no renderer here.
        if (cYaoxianObj.GetComponent<MeshFilter>() == null)
        {
            cYaoxianObj.AddComponent<MeshFilter>();
            cYaoxianObj.AddComponent<MeshRenderer>();
        }

        Mesh cMesh = cYaoxianObj.GetComponent<MeshFilter>().mesh;
        List<Vector3> VertexList = new List<Vector3>();

        // Upper limit for a FenQu; it starts at the room height and is only ever lowered.
        float ceilingHeight = ShareMethods.returnRoomHeight(_room);
        //如果是分区
        if (isFenQu)
        {
            // A FenQu starts above its own Width strip: its bottom is MarginFloor plus Width, so
            // with converted values 0.9 and 0.1 the FenQu begins at 1.0.
            y = (float)(cYaoXianDto.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale + (float)(cYaoXianDto.Width) / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh isFenQu");
            //如果比分区低的腰线或分区再分区的高度
            foreach (YaoXianDto mYao in _wall.YaoXianList)
            {
                if (mYao.DeleteStatus == (int)RoomState.shanChu)
                    continue;
                if (cYaoXianDto.WallMeshName.ToLower() == mYao.WallMeshName.ToLower() && mYao.GUID != cYaoXianDto.GUID && mYao.MarginFloor > cYaoXianDto.MarginFloor)
                {
                    ceilingHeight = Mathf.Min(ceilingHeight, (float)(mYao.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale);
                }
            }


            // Vertex 0 is the top corner nearer the face mesh's first vertex. The order is
            // top-start, top-end, bottom-end, bottom-start, so edge 0→1 and edge 3→2 run the same
            // way. The triangles and the opening cuts below depend on this order.
            Vector3 faceFirstVertex = curMesh.GetComponent<MeshFilter>().mesh.vertices[0];
            Vector3 mbegin = new Vector3(hitBegin.x, ceilingHeight, hitBegin.z);
            Vector3 mend = new Vector3(hitEnd.x, ceilingHeight, hitEnd.z);
            if (Vector3.Distance(faceFirstVertex, mbegin) < Vector3.Distance(faceFirstVertex, mend))
            {
                VertexList.Add(mbegin);
                VertexList.Add(mend);
                VertexList.Add(new Vector3(hitEnd.x, y, hitEnd.z));
                VertexList.Add(new Vector3(hitBegin.x, y, hitBegin.z));
            }
            else
            {
                VertexList.Add(mend);
                VertexList.Add(mbegin);
                VertexList.Add(new Vector3(hitBegin.x, y, hitBegin.z));
                VertexList.Add(new Vector3(hitEnd.x, y, hitEnd.z));
            }

        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh !isFenQu");
            Vector2 curHitBeginPoint = new Vector2(curMesh.GetComponent<MeshFilter>().mesh.vertices[0].x, curMesh.GetComponent<MeshFilter>().mesh.vertices[0].z);
            Vector2 curBeginPoint = new Vector2(hitBegin.x, hitBegin.z);
            Vector2 curEndPoint = new Vector2(hitEnd.x, hitEnd.z);
            // Same ordering rule as the FenQu branch, measured in the x/z plane only. The top is y
            // plus cDingXian, so indices 0 and 1 are the top edge and 3 and 2 the bottom edge.
            if (Vector2.Distance(curHitBeginPoint, curBeginPoint) < Vector2.Distance(curHitBeginPoint, curEndPoint))
            {
                VertexList.Add(new Vector3(hitBegin.x, y + cDingXian, hitBegin.z));//0
                VertexList.Add(new Vector3(hitEnd.x, y + cDingXian, hitEnd.z));//1
                VertexList.Add(new Vector3(hitEnd.x, y, hitEnd.z));//2
                VertexList.Add(new Vector3(hitBegin.x, y, hitBegin.z));//3
            }
            else
            {
                VertexList.Add(new Vector3(hitEnd.x, y + cDingXian, hitEnd.z));
                VertexList.Add(new Vector3(hitBegin.x, y + cDingXian, hitBegin.z));
                VertexList.Add(new Vector3(hitBegin.x, y, hitBegin.z));
                VertexList.Add(new Vector3(hitEnd.x, y, hitEnd.z));
            }
        }

        // Stays false unless an opening really cuts the strip; when it ends false the plain
        // two-triangle quad is emitted at the end.
        bool isCutByOpenings = false;
        if ((_wall.WallDoorList != null && _wall.WallDoorList.Count > 0) || (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0)
            || (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0))
        {


            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh have door win");
            List<MyDoorWinInWall> doorwinlist = null;
            List<MyDoorWinInWallPoints> openingOutlines = null;
            // Corner 3 holds the strip's bottom and corner 0 its top in both branches. These
            // bounds are passed on to get the opening outlines clipped to this height range.
            float qingHeight = VertexList[3].y;
            float ziding = VertexList[0].y;
            // The "a" test runs first, so a name containing both letters takes the true path. A
            // name with neither letter leaves both lists null, and no cutting happens.
            if (cYaoXianDto.WallMeshName.Contains("a"))
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out doorwinlist, true);
                CHouse3D.cHouse3D.GetDoorWinListByWall_new(_wall, qingHeight, ziding, out openingOutlines, true);
            }
            else if (cYaoXianDto.WallMeshName.Contains("b"))
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out doorwinlist, false);
                CHouse3D.cHouse3D.GetDoorWinListByWall_new(_wall, qingHeight, ziding, out openingOutlines, true);
            }
            Vector3 firstTop = VertexList[0];
            Vector3 qingJia = VertexList[3];


            // topIndex and bottomIndex mark the left edge of the part still to be filled, starting
            // with corners 0 and 3.
            int topIndex = 0;
            int bottomIndex = 3;

            // Only a FenQu uses the outline lists. Each outline's points are appended after the
            // four corners in list order, so outline i starts at index 4 plus the point counts of
            // all earlier outlines.
            if (isFenQu && openingOutlines != null && openingOutlines.Count > 0)
            {
                isCutByOpenings = true;
                for (int i = 0; i < openingOutlines.Count; i++)
                {
                    MyDoorWinInWallPoints mp = openingOutlines[i];
                    foreach (MyDoorWinInWallPointAndRelation ma in mp.pointsAndRelation)
                    {
                        VertexList.Add(ma.point);
                    }
                }
                for (int i = 0; i < openingOutlines.Count; i++)
                {
                    MyDoorWinInWallPoints mp = openingOutlines[i];
                    bool hasNextOpening = true;
                    if (i == 0)
                    {
                        // The first outline is joined to the strip's left edge: for a 6-point
                        // outline at indices 4 to 9 this adds triangles (0,4,9) and (0,9,3). With
                        // a single outline, this block and the last-outline block both run for i =
                        // 0.
                        indexList.Add(topIndex);
                        indexList.Add(bottomIndex + 1);
                        indexList.Add(bottomIndex + mp.pointsAndRelation.Count);
                        indexList.Add(topIndex);
                        indexList.Add(bottomIndex + mp.pointsAndRelation.Count);
                        indexList.Add(bottomIndex);
                    }
                    if (i == openingOutlines.Count - 1)
                    {
                        // The last opening closes against the right edge of the band, corners 1
                        // and 2. hasNextOpening is then cleared because there is no following opening to
                        // stitch to.
                        topIndex = bottomIndex + 1;
                        bottomIndex = bottomIndex + mp.pointsAndRelation.Count;
                        indexList.Add(topIndex);
                        indexList.Add(1);
                        indexList.Add(2);
                        indexList.Add(topIndex);
                        indexList.Add(2);
                        indexList.Add(bottomIndex);
                        hasNextOpening = false;
                    }
                    if (hasNextOpening)
                    {
                        // Fills the gap between this outline and the next. j walks the current
                        // outline and m walks the next one; en keeps m's position across j, so
                        // each point of the next outline is used at most once. prviousPointY
                        // starts at ceilingHeight, so at first no point is skipped for height.
                        MyDoorWinInWallPoints mpb = openingOutlines[i + 1];
                        bool dingEnd = false;
                        int en = 0;
                        float prviousPointY = ceilingHeight;//上一个顶点y
                        for (int j = 0; j < mp.pointsAndRelation.Count; j++)
                        {
                            // Points flagged as a begin with no link to their next point are not
                            // used as fan centres.
                            if (!mp.pointsAndRelation[j].nexePointRelation && mp.pointsAndRelation[j].isBegin)
                                continue;
                            // Points higher than the last recorded y of the next outline are
                            // skipped, so fans are not built above the part already joined.
                            if (mp.pointsAndRelation[j].point.y > prviousPointY)
                                continue;
                            for (int m = en; m < mpb.pointsAndRelation.Count; m++)
                            {
                                en++;
                                MyDoorWinInWallPointAndRelation mb = mpb.pointsAndRelation[m];
                                // Reaching the next outline's last point closes the gap with a
                                // triangle to the current outline's last point, and dingEnd stops
                                // the walk over j.
                                if (m == mpb.pointsAndRelation.Count - 1)
                                {
                                    indexList.Add(bottomIndex + 1 + j);
                                    indexList.Add(bottomIndex + mp.pointsAndRelation.Count + 1 + m);
                                    indexList.Add(bottomIndex + mp.pointsAndRelation.Count);
                                    dingEnd = true;
                                }
                                else
                                {
                                    // While the next outline's point links to its successor,
                                    // triangles fan from current point j across consecutive points
                                    // of the next outline.
                                    if (mb.nexePointRelation)
                                    {
                                        indexList.Add(bottomIndex + 1 + j);
                                        indexList.Add(bottomIndex + mp.pointsAndRelation.Count + 1 + m);
                                        indexList.Add(bottomIndex + mp.pointsAndRelation.Count + 2 + m);
                                    }
                                    else
                                    {
                                        // At a break in the next outline, one triangle steps back
                                        // to j+1 and the next point's y becomes the new height
                                        // limit. Later points of the current outline that sit more
                                        // than 0.01 above mb are fanned onto mb until one does
                                        // not. The walk over m then stops, so j advances.
                                        indexList.Add(bottomIndex + 1 + j);
                                        indexList.Add(bottomIndex + mp.pointsAndRelation.Count + 1 + m);
                                        indexList.Add(bottomIndex + 2 + j);
                                        prviousPointY = mpb.pointsAndRelation[m + 1].point.y;
                                        if (!(mp.pointsAndRelation[j].isBegin) && j + 1 < mp.pointsAndRelation.Count &&
                                     !mp.pointsAndRelation[j + 1].isBegin)
                                        {
                                            for (int g = j + 1; g < mp.pointsAndRelation.Count; g++)
                                            {
                                                MyDoorWinInWallPointAndRelation ma = mp.pointsAndRelation[g];
                                                if (ma.point.y > mb.point.y)
                                                {
                                                    if (Mathf.Abs(ma.point.y - mb.point.y) > 0.01f)
                                                    {
                                                        indexList.Add(bottomIndex + 1 + g);
                                                        indexList.Add(bottomIndex + mp.pointsAndRelation.Count + 1 + m);
                                                        indexList.Add(bottomIndex + g + 2);
                                                        continue;
                                                    }
                                                }
                                                break;
                                            }
                                        }

                                        break;
                                    }
                                }
                            }
                            if (dingEnd)
                            {
                                break;
                            }
                        }
                    }
                    // Moves the left edge to this outline's first and last points. With outlines
                    // of 6 and 5 points this gives top 4 and bottom 9, and the next outline
                    // occupies 10 to 14.
                    topIndex = bottomIndex + 1;
                    bottomIndex = bottomIndex + mp.pointsAndRelation.Count;
                }
            }
            if (!isFenQu && doorwinlist != null && doorwinlist.Count > 0)
            {
                for (int i = doorwinlist.Count - 1; i >= 0; i--)
                {
                    MyDoorWinInWall mydoorwin = doorwinlist[i];
                    float cMarginFloor = 0;
                    float cWH = 0.1f;
                    if (mydoorwin._myDoor != null)
                    {
                        string[] tSize = mydoorwin._myDoor.realSize.Split(new char[] { '_' });
                        cWH = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        cMarginFloor = (float)mydoorwin._myDoor.marginFloor / ShareMethods.exceptNum;
                    }
                    else if (mydoorwin._myWin != null)
                    {
                        string[] tSize = mydoorwin._myWin.realSize.Split(new char[] { '_' });
                        cWH = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        cMarginFloor = (float)mydoorwin._myWin.marginFloor / ShareMethods.exceptNum;
                    }
                    else if (mydoorwin._myHole != null)
                    {
                        string[] tSize = mydoorwin._myHole.realSize.Split(new char[] { '_' });
                        cWH = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        cMarginFloor = (float)mydoorwin._myHole.marginFloor / ShareMethods.exceptNum;
                    }
                }
                // realSize is split on '_' and needs at least three parts: part 0 is the opening's
                // length along the wall and part 2 its height. marginFloor is divided by exceptNum
                // only, while y is also divided by furnitureScale.
                for (int i = 0; i < doorwinlist.Count; i++)
                {
                    // Each opening sets the flag and the height test below may clear it again, so
                    // its final value comes from the last opening in the list.
                    isCutByOpenings = true;
                    MyDoorWinInWall mydoorwin = doorwinlist[i];
                    float cWL = 0;
                    float cWW = 0;
                    float cMarginFloor = 0;
                    if (mydoorwin._myDoor != null)
                    {
                        string[] tSize = mydoorwin._myDoor.realSize.Split(new char[] { '_' });
                        cWL = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tSize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        cWW = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        cMarginFloor = (float)mydoorwin._myDoor.marginFloor / ShareMethods.exceptNum;
                    }
                    else if (mydoorwin._myWin != null)
                    {
                        string[] tSize = mydoorwin._myWin.realSize.Split(new char[] { '_' });
                        cWL = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tSize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        cWW = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        cMarginFloor = (float)mydoorwin._myWin.marginFloor / ShareMethods.exceptNum;
                    }
                    else if (mydoorwin._myHole != null)
                    {
                        string[] tSize = mydoorwin._myHole.realSize.Split(new char[] { '_' });
                        cWL = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tSize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        cWW = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        cMarginFloor = (float)mydoorwin._myHole.marginFloor / ShareMethods.exceptNum;
                    }

                    // A band that lies entirely below or above an opening is not cut by it.
                    // Clearing isCutByOpenings lets the plain quad be drawn if no later opening cuts the
                    // band.
                    if (!isFenQu)//腰线的判断
                    {
                        if (y < cMarginFloor)//腰线在门窗洞底部以下
                        {
                            isCutByOpenings = false;
                            continue;
                        }
                        else if (y > cMarginFloor + cWW)//腰线超过门窗洞顶部
                        {
                            isCutByOpenings = false;
                            continue;
                        }
                    }


                    // The opening spans marginLeft plus or minus half its length, measured from
                    // vertex 0 on the top edge and from vertex 3 on the bottom edge. With
                    // marginLeft/exceptNum = 1.5 and cWL = 0.8 the cut runs from 1.1 to 1.9.
                    float finishWLeft = (float)mydoorwin.marginLeft / ShareMethods.exceptNum - cWL / 2;
                    float finishWrigt = (float)mydoorwin.marginLeft / ShareMethods.exceptNum + cWL / 2;
                    Vector3 finishpoint1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(VertexList[0], VertexList[1], finishWLeft);
                    Vector3 finishpoint2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(VertexList[3], VertexList[2], finishWLeft);
                    VertexList.Add(finishpoint1);
                    VertexList.Add(finishpoint2);
                    int finishpoint2Index = VertexList.Count - 1;
                    int finishpoint1Index = VertexList.Count - 2;
                    // Fills from the current left edge to the opening's left side. The fill is
                    // skipped when the gap is 0.01 or less, for example when the opening starts at
                    // the strip's start.
                    if (Vector3.Distance(VertexList[topIndex], VertexList[VertexList.Count - 2]) > 0.01f)//当有门窗时的线
                    {
                        indexList.Add(topIndex);
                        indexList.Add(VertexList.Count - 2);
                        indexList.Add(VertexList.Count - 1);
                        indexList.Add(topIndex);
                        indexList.Add(VertexList.Count - 1);
                        indexList.Add(bottomIndex);
                    }

                    // The opening's right side becomes the new left edge. The fills therefore
                    // assume doorwinlist is ordered by increasing distance from vertex 0.
                    Vector3 finishpoint3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(VertexList[0], VertexList[1], finishWrigt);
                    VertexList.Add(finishpoint3);
                    Vector3 finishpoint4 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(VertexList[3], VertexList[2], finishWrigt);
                    VertexList.Add(finishpoint4);
                    topIndex = VertexList.Count - 2;
                    bottomIndex = VertexList.Count - 1;
                    if (isFenQu)
                    {
                        bool noFillAroundOpening = true;
                        //门窗上方有空白的坐标
                        if (cWW + cMarginFloor > y)
                        {
                            float offse = cWW + cMarginFloor;
                            Vector3 offsePoint1 = new Vector3(finishpoint2.x, offse, finishpoint2.z);
                            VertexList.Add(offsePoint1);
                            Vector3 offsePoint2 = new Vector3(finishpoint4.x, offse, finishpoint4.z);
                            VertexList.Add(offsePoint2);
                            if (Vector3.Distance(VertexList[VertexList.Count - 1], VertexList[VertexList.Count - 4]) > 0.01f)
                            {
                                indexList.Add(VertexList.Count - 4);
                                indexList.Add(VertexList.Count - 1);
                                indexList.Add(VertexList.Count - 2);
                                indexList.Add(VertexList.Count - 6);
                                indexList.Add(VertexList.Count - 4);
                                indexList.Add(VertexList.Count - 2);
                            }
                            noFillAroundOpening = false;
                        }
                        if (cMarginFloor > y)
                        {
                            float offse = cMarginFloor;
                            Vector3 offsePoint1 = new Vector3(finishpoint2.x, offse, finishpoint2.z);
                            VertexList.Add(offsePoint1);
                            Vector3 offsePoint2 = new Vector3(finishpoint4.x, offse, finishpoint4.z);
                            VertexList.Add(offsePoint2);
                            if (Vector3.Distance(VertexList[VertexList.Count - 2], VertexList[VertexList.Count - 1]) > 0.01f)
                            {
                                indexList.Add(VertexList.Count - 2);
                                indexList.Add(VertexList.Count - 1);
                                indexList.Add(bottomIndex);
                                indexList.Add(VertexList.Count - 2);
                                indexList.Add(bottomIndex);
                                indexList.Add(finishpoint2Index);
                            }
                            noFillAroundOpening = false;
                        }
                        if (cWW + cMarginFloor < y || cWW + cMarginFloor > ceilingHeight)//在门窗下方
                        {
                            if (noFillAroundOpening)
                            {
                                if (Vector3.Distance(VertexList[finishpoint1Index], VertexList[topIndex]) > 0.01f)
                                {
                                    indexList.Add(finishpoint2Index);
                                    indexList.Add(finishpoint1Index);
                                    indexList.Add(topIndex);
                                    indexList.Add(topIndex);
                                    indexList.Add(bottomIndex);
                                    indexList.Add(finishpoint2Index);
                                }
                            }
                        }
                    }

                    // After the last opening, the rest of the strip up to corners 1 and 2 is
                    // filled, unless the opening ends within 0.01 of that end.
                    if (i + 1 == doorwinlist.Count)
                    {
                        //最后一个门窗到材料尽头的点
                        float lastDistance = Vector3.Distance(VertexList[topIndex], VertexList[1]);
                        if (lastDistance >= 0.01f)
                        {
                            indexList.Add(topIndex);
                            indexList.Add(1);
                            indexList.Add(2);
                            indexList.Add(topIndex);
                            indexList.Add(2);
                            indexList.Add(bottomIndex);
                        }
                    }
                }
            }
        }

        //腰线无门窗
        if (!isCutByOpenings)
        {
            // Plain quad over corners 0-1-2 and 0-2-3, used when no opening cut the strip.
            indexList.Add(0);
            indexList.Add(1);
            indexList.Add(2);
            indexList.Add(0);
            indexList.Add(2);
            indexList.Add(3);
        }


        // Copies the lists into arrays for DrawMesh. The first UVs are just world x and height, so
        // they take no account of z.
        Vector3[] uVerices = new Vector3[VertexList.Count];
        Vector2[] uvs = new Vector2[VertexList.Count];
        int[] uVbase = new int[indexList.Count];
        for (int i = 0; i < uVerices.Length; i++)
        {
            uVerices[i].x = VertexList[i].x;
            uVerices[i].y = VertexList[i].y;
            uVerices[i].z = VertexList[i].z;
            uvs[i] = new Vector2(VertexList[i].x, VertexList[i].y);
        }
        for (int i = 0; i < indexList.Count; i++)
        {
            uVbase[i] = indexList[i];
        }

        MeshFilter cm = null;
        cm = cYaoxianObj.GetComponent<MeshFilter>();
        cm.mesh = ShareMethods.DrawMesh(uVerices, uvs, uVbase);

        // Every existing MeshCollider is destroyed and a new one is added, so the collider follows
        // the rebuilt shape rather than the old one.
        if (cYaoxianObj.GetComponent<MeshCollider>() != null)
        {
            var mMeshCollider = cYaoxianObj.GetComponents<MeshCollider>();
            foreach (MeshCollider mleCollider in mMeshCollider)
            {
                Destroy(mleCollider);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianOrFenQuMesh  1");
        cYaoxianObj.AddComponent<MeshCollider>();
        // A YaoXian gets its UVs refreshed from the default UV width, the raw Width and the
        // converted Width.
        if (!isFenQu)
        {
            ShareMethods.AccordingLengWidthRefreshMesh(cYaoxianObj, ShareMethods.yaoXianDefUVW,
                (float)cYaoXianDto.Width,
                (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        }
        else
        {
            var offsetAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                new Vector2(uVerices[0].x, uVerices[0].z), new Vector2(uVerices[1].x, uVerices[1].z));

            // A FenQu reads its texture size as "length_width" from WallTex.TexSize using
            // float.Parse, which throws when a part is missing or not a number. The height passed
            // is the cap minus MarginFloor, so it includes the Width strip below the FenQu's
            // bottom.
            string[] texSize = cYaoXianDto.WallTex.TexSize.Split(new char[] { '_' });
            float xLenght = float.Parse(texSize[0]);
            float yWidth = float.Parse(texSize[1]);
            ShareMethods.AccordingLengWidthRefreshMesh(cYaoxianObj, xLenght, yWidth,
                ceilingHeight - (float)(cYaoXianDto.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh end");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianOrFenQuMesh  end");
    }

    //刷新腰线或分区下面的顶线或底线
    public void RefushDingXianOrTiJiaoXianWithCreateYaoXian(string meshName, RoomWallDto  wall,float offsetX,RoomDto _room, GameObject heightObj)
    {
    }


    //删除(将腰线的Dto删除标记)
    public void deleteYaoXian(YaoXianDto cYaoXianDto)
    {
         
        // Null input returns at once, before any logging.
        if (cYaoXianDto == null)
            return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteYaoXian  start");
        // The DTO is only flagged with status 1 and stays in the wall's YaoXianList; its scene
        // objects are destroyed below.
        cYaoXianDto.DeleteStatus = 1;
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(cYaoXianDto.WallGUID);
        // Two objects are looked up: the strip by its own GUID and its texture object by
        // WallTex.GUID, so WallTex must be set. Each has its mainTexture cleared before Destroy.
        GameObject hitMesh = ShareMethods.GetProduct3DGObj(cYaoXianDto.GUID);
        GameObject hitTexGObj = ShareMethods.GetProduct3DGObj(cYaoXianDto.WallTex.GUID);

        if (hitMesh != null)
        {
            if (hitMesh.GetComponent<Renderer>() != null)
            {
                hitMesh.GetComponent<Renderer>().material.mainTexture = null;
            }
            Destroy(hitMesh);
        }
        if (hitTexGObj != null)
        {
            if (hitTexGObj.GetComponent<Renderer>() != null)
            {
                hitTexGObj.GetComponent<Renderer>().material.mainTexture = null;
            }
            Destroy(hitTexGObj);
        }
        if (wall != null)
        {
            //将下层分区判断距之前删除的上层是否赋顶部
            foreach (var desyao in wall.YaoXianList)
            {
                if (desyao == null)
                    continue;
                if (cYaoXianDto.WallMeshName.ToLower() != desyao.WallMeshName.ToLower() )
                    continue;
                if (desyao.DeleteStatus == (int)RoomState.shanChu)
                    continue;
                if (desyao.GUID == cYaoXianDto.GUID)
                    continue;
                if (desyao.MarginFloor>=cYaoXianDto.MarginFloor )
                    continue;

                GameObject hitProductGSave = ShareMethods.GetProduct3DGObj(desyao.GUID);
                GameObject hitProductGSaveTex = ShareMethods.GetProduct3DGObj(desyao.WallTex.GUID);
                Products proSaveDto = CSencesController.Instance.fnGetProducts(cYaoXianDto.YaoXianTex.ProductID);
                // The coroutine is started only when both the strip object and its texture object
                // exist.
                if (hitProductGSave != null && hitProductGSaveTex != null)
                {
                    StartCoroutine(CreateYaoXianGObj(wall, desyao, proSaveDto, hitProductGSave,
                        hitProductGSaveTex, false, false));
                }
            }
        }
        // Runs after the loop whether or not the wall was found.
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteYaoXian  end");
    }

    public void ModificationFloorData(Products proDto, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFloorData  start");

        // Only objects whose name contains "Floor", or that carry the boDaXianFenQu tag, are
        // accepted. Any other hit, or a null hit, sets fnDragProDontAdd(true) and returns;
        // accepted hits set it to false.
        if (curHitObj == null || (!curHitObj.name.Contains("Floor") && !curHitObj.CompareTag("boDaXianFenQu")))
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData begin");
        if (curHitObj.CompareTag("boDaXianFenQu"))
        {
            // The partition DTO is found through the FurnitureInfo3D component's GUID. Custom
            // images on it, except JuZhong ones, are marked deleted before any other check, so
            // they stay deleted even if the method returns early below.
            BoDaXianDto floorDto = ShareMethods.GetBoDaXianDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
            foreach (HouseUsedCustomImage mycustom in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (mycustom == null || mycustom.State == (int)RoomState.shanChu || mycustom.ShowType == CustomImageType.JuZhong)
                    continue;
                if (floorDto != null && mycustom.WallGUID == floorDto.GUID)
                {
                    mycustom.State = (int)RoomState.shanChu;
                }
            }
            if (floorDto != null)
            {
                if (floorDto.FloorTex == null)
                    floorDto.FloorTex = new MyTextureDto();
                RoomDto chRoomDto = ShareMethods.GetRoomDtoDataByGUID(floorDto.RoomGUID);
                // A load already waiting for this partition ends the call with no change to the
                // texture data.
                if (waitingLoadDic.ContainsKey(floorDto.GUID))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFloorData  end");
                    return;
                }
                floorDto.FloorTex.ProductID = proDto.ID;
                floorDto.FloorTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                floorDto.FloorTex.ParentGUID = floorDto.GUID;
                // The texture angle is reset only on partitions; the room-floor branch leaves it
                // as it was.
                floorDto.FloorTex.TexAngle = 0;
                // An empty or null size defaults to "600_600" for the defaultDiZhuanID sort and
                // "150_150" for any other sort. A stored "699_699" is replaced with "600_600" only
                // for that sort.
                if (floorDto.FloorTex.TexSize == string.Empty || floorDto.FloorTex.TexSize == null)
                {
                    if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        floorDto.FloorTex.TexSize = "600_600";
                    else
                        floorDto.FloorTex.TexSize = "150_150";
                }
                else
                {
                    if (floorDto.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        floorDto.FloorTex.TexSize = "600_600";
                }
                // The layout is written before the loading coroutine starts, so the saved data
                // already names the new product.
                ShareMethods.shareMethods.writeCurHouseLayoutData();
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData bodaxianfenqu end");
                StartCoroutine(CreateFloorLoadingBoxInBoDaXianFenQu(proDto, floorDto, curHitObj));
            }
        }
        else
        {
            // The room GUID is the part of the object name before its first '_' followed by
            // "_Floor"; an object named "R1_Floor_mesh" maps to "R1_Floor".
            string roomGUID = curHitObj.name.Split(new char[] { '_' })[0] + "_Floor";
            RoomDto floorDto = ShareMethods.GetRoomDtoDataByGUID(roomGUID);

            // Custom images are cleared only when isNewAndProgram is false. Both link styles are
            // matched: the floor texture's GUID, or the room GUID plus "_3dfloor" compared
            // case-insensitively.
            if (!isNewAndProgram)
            {
                foreach (HouseUsedCustomImage mycustom in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (mycustom == null || mycustom.State == (int)RoomState.shanChu || mycustom.ShowType == CustomImageType.JuZhong)
                        continue;
                    if ((floorDto.FloorTex != null && mycustom.WallGUID == floorDto.FloorTex.GUID) ||   //如果地面上有触摸盘新版
                        mycustom.WallGUID.ToLower() == floorDto.gUID.ToLower() + "_3dfloor")   //如果地面上有触摸盘老版
                    {
                        mycustom.State = (int)RoomState.shanChu;
                    }
                }
            }
            // Applying the product that is already on the floor returns here without the end log,
            // after any custom images have already been cleared.
            if (floorDto.floorTextureID != null && floorDto.floorTextureID == proDto.ID)
            {
                return;
            }
            if (waitingLoadDic.ContainsKey(roomGUID))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFloorData  end");
                return;
            }
            floorDto.floorTextureID = proDto.ID;
            floorDto.floorTextureDownloadURL = proDto.FloorTexturedownloadURL;
            if (floorDto.FloorTex == null)
                floorDto.FloorTex = new MyTextureDto();
            floorDto.FloorTex.ProductID = proDto.ID;
            // Each change gives the floor texture a new GUID, so custom images tied to the old
            // texture GUID no longer match it.
            floorDto.FloorTex.GUID = Guid.NewGuid().ToString();
            floorDto.FloorTex.ParentGUID = floorDto.gUID;
            if (floorDto.FloorTex.TexSize == string.Empty || floorDto.FloorTex.TexSize == null)
            {
                if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                    floorDto.FloorTex.TexSize = "600_600";
                else
                    floorDto.FloorTex.TexSize = "150_150";
            }
            else
            {
                if (floorDto.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)
                    floorDto.FloorTex.TexSize = "600_600";
            }
            ShareMethods.shareMethods.writeCurHouseLayoutData();
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData end");
            // Starts the floor loading coroutine with the updated room DTO and the product.
            StartCoroutine(CreateFloorLoadingBox(floorDto, proDto));

        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFloorData  end");
    }
}
