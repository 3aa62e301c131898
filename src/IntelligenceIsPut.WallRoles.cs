/*
 * Works out which walls of the clicked room play which placement role, and restores or resumes an
 * AI room match. rectangularBedroom and aLivingRoom each call clearWallName first, then find the
 * wall carrying an active door (menqiang) and the wall carrying an active window (chuangqiang).
 * From these two walls they derive further wall fields such as linmenqiang, chuangtouqiang,
 * yiguiqiang, shafaqiang and dianshiqiang, using shared endpoints and wall lengths. Walls count as
 * touching only when Vector2 endpoints compare equal with Unity's ==, which allows only a tiny
 * difference, so every role depends on walls meeting exactly. TestingWhetherPut stores AIRoomID
 * and may call loadProduct, and AiRoomIsContinue later resumes or ends that load. CancelMatch
 * rebuilds currentProgramData from oldHouseJson and re-creates the room's products through
 * RestoreRoomClearFrontProduct.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using LitJson;

public partial class IntelligenceIsPut : MonoBehaviour
{
    /// <summary>
    /// 长方形卧室
    /// </summary>
    public void rectangularBedroom()
    {
        // The stages must run in this order, because each one reads fields written by the one
        // before: door and window walls first, then a chuangqiang fallback, then the linmenqiang
        // neighbours, then chuangtouqiang, and last yiguiqiang and isRectangle.
        clearWallName();
        // doorStartPoint and doorEndPoint stay at zero when no door wall yields both points, and
        // the neighbour search for rooms with more than four walls then compares walls against the
        // origin.
        Vector2 doorStartPoint = Vector2.zero, doorEndPoint = Vector2.zero;
        double start = 0;
        double end = 0;
        float lenght = 0;

            // Reloads the room from the current click GUID. Every later step reads weldeFenRoomDto,
            // and when it is null the method only reaches the wall-count checks below, which
            // skip it.
            weldeFenRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (weldeFenRoomDto != null)
            {
                // Every wall with an active door is visited. The break below leaves only the inner
                // loop, so the last such wall in WallGUIDList decides menqiang, the door points
                // and isQuQidian.
                foreach (string wallGUID in weldeFenRoomDto.WallGUIDList)
                {
                    
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                    if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
                    {
                        foreach (RoomWallDoorDto wallDoorDto in wallDto.WallDoorList)
                        {
                            if (wallDoorDto.DeleteStatus == 0)
                            {
                                // menqiang comes from the door's own wallGUID, not from the loop
                                // variable, and that wall is looked up again to get its ends.
                                menqiang = wallDoorDto.wallGUID;
                                RoomWallDto doorWallDto = ShareMethods.GetWallDataByGUID(menqiang);

                                RoomPointDto point1;
                                RoomPointDto point2;
                                // The out points may come back null. start is still taken from the
                                // door, but length, end and isQuQidian change only when both
                                // points exist.
                                ShareMethods.GetWallBeginAndEndPoint(doorWallDto, out point1, out point2);
                                start = wallDoorDto.distanceFromStart;
                                if (point1 != null && point2 != null)
                                {
                                    doorStartPoint = new Vector2((float)point1.x, (float)point1.y);
                                    doorEndPoint = new Vector2((float)point2.x, (float)point2.y);
                                    lenght = Vector2.Distance(doorStartPoint, doorEndPoint);
                                    // end is the distance from the door offset to the wall's far
                                    // end. For a wall 500 long, an offset of 320 gives end 180, so
                                    // isQuQidian is true (door nearer the end). An offset of 100
                                    // gives end 400, so it is false. An exact middle of 250 and
                                    // 250 also gives false.
                                    end = lenght - start;
                                    if (start > end)
                                    {
                                        isQuQidian = true;
                                    }
                                    else
                                    {
                                        isQuQidian = false;
                                    }
                                }
                                // The break runs whether or not the points were found, so only the
                                // first active door on each wall is considered.
                                break;
                            }
                        }
                    }
                }

                // isJinQiang is set only when some wall has an active window, and it decides
                // whether chuangqiang must be derived from the menqiang wall below.
                bool isJinQiang = false;//判断挨窗墙是否被拆分
                // The same pattern as the door loop applies: the inner break keeps the first
                // active window per wall, and the last wall with one wins.
                foreach (string wallGUID in weldeFenRoomDto.WallGUIDList)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                    if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
                    {
                        foreach (RoomWallWindowDto wallWindowDto in wallDto.WallWindowList)
                        {
                            if (wallWindowDto.DeleteStatus == 0)
                            {
                                chuangqiang = wallWindowDto.wallGUID;
                                // chuanghuL is the first '_' field of originalSize divided by 10.
                                // For "1500_1200" it becomes 150. A field that does not parse as a
                                // float makes float.Parse throw.
                                string[] origin = wallWindowDto.originalSize.Split('_');//标准宽度
                                chuanghuL = float.Parse(origin[0]) / 10;
                                isJinQiang = true;
                                break;
                            }
                        }
                    }
                }

                //挨窗墙被拆分的处理
                if (!isJinQiang && menqiang != null)
                {
                    // Reached only when no active window exists but a menqiang is known.
                    // chuangqiang is then chosen from the walls that meet the menqiang wall.
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(menqiang);
                    RoomPointDto point1;
                    RoomPointDto point2;
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out point1, out point2);
                    Vector2 doorWallStart = new Vector2((float)point1.x, (float)point1.y);
                    Vector2 doorWallEnd = new Vector2((float)point2.x, (float)point2.y);

                    List<string> wallList = new List<string>();
                    foreach (string otherWallGUID in weldeFenRoomDto.WallGUIDList)
                    {
                        if (otherWallGUID != menqiang)
                        {
                            RoomWallDto otherWallDto = ShareMethods.GetWallDataByGUID(otherWallGUID);
                            RoomPointDto otherWallBeginDto;
                            RoomPointDto otherWallEndDto;
                            ShareMethods.GetWallBeginAndEndPoint(otherWallDto, out otherWallBeginDto, out otherWallEndDto);
                            if (otherWallBeginDto != null && otherWallEndDto != null)
                            {
                                Vector2 otherWallStart = new Vector2((float)otherWallBeginDto.x, (float)otherWallBeginDto.y);
                                Vector2 otherWallEnd = new Vector2((float)otherWallEndDto.x, (float)otherWallEndDto.y);
                                Vector2 intersection = Vector2.zero;
                                // Only walls for which GetIntersection returns 0 are kept. Any
                                // other result leaves the wall out of wallList.
                                int result = DrawRoomScript.drawRoomScript.shareMathD.GetIntersection(doorWallStart, doorWallEnd, otherWallStart, otherWallEnd, out intersection);
                                //0交点为墙体起点或终点
                                if (result == 0)
                                {
                                    wallList.Add(otherWallGUID);
                                }
                            }
                        }
                    }

                    if (wallList != null && wallList.Count > 0)
                    {
                        Dictionary<string, float> crossingWallLengths = new Dictionary<string, float>();
                        foreach (string crossingWallGUID in wallList)
                        {
                            // linmenqiang and linmenqiang2 hold whatever values they have on entry
                            // here, since this method assigns them only in the next stage.
                            if (crossingWallGUID != menqiang && crossingWallGUID != chuangqiang && crossingWallGUID != linmenqiang && crossingWallGUID != linmenqiang2)
                            {
                                RoomWallDto crossingWallDto = ShareMethods.GetWallDataByGUID(crossingWallGUID);
                                // Missing or deleted walls are dropped, so they can never be
                                // picked as chuangqiang.
                                if (crossingWallDto == null || crossingWallDto.DeleteStatus == 1) continue;
                                RoomPointDto crossingWallBeginDto;
                                RoomPointDto crossingWallEndDto;
                                ShareMethods.GetWallBeginAndEndPoint(crossingWallDto, out crossingWallBeginDto, out crossingWallEndDto);
                                if (crossingWallBeginDto != null && crossingWallEndDto != null)
                                {
                                    Vector2 startPoint = new Vector2((float)crossingWallBeginDto.x, (float)crossingWallBeginDto.y);
                                    Vector2 endPoint = new Vector2((float)crossingWallEndDto.x, (float)crossingWallEndDto.y);
                                    float wallLenght = Vector2.Distance(startPoint, endPoint);
                                    // Dictionary.Add throws if the same GUID appears twice in
                                    // WallGUIDList.
                                    crossingWallLengths.Add(crossingWallGUID, wallLenght);//墙的GUID  墙长
                                }

                            }
                        }

                        if (crossingWallLengths.Keys.Count > 0)
                        {
                            //根据字典中的长度排序
                            Dictionary<string, float> sortedTestDic = (from p in crossingWallLengths orderby p.Value descending select p).ToDictionary(p => p.Key, o => o.Value);
                            string maxLenKey = sortedTestDic.Keys.FirstOrDefault();

                            RoomWallDto longestWallDto = ShareMethods.GetWallDataByGUID(maxLenKey);
                            // chuangqiang becomes the gUID of the longest wall that touches the
                            // menqiang wall at an endpoint, for example a 420 wall over a 300
                            // wall.
                            chuangqiang = longestWallDto.gUID;
                        }


                    }
                }


                //获取与门墙和窗墙与绘制两条起始端都一致的墙墙GUID
                foreach (string wallGUID in weldeFenRoomDto.WallGUIDList)
                {
                    // This pass runs only when both menqiang and chuangqiang are known.
                    // chuangqiang is not excluded, so the window wall itself can become
                    // linmenqiang; the four-wall code at the end handles that case.
                    if (menqiang != null && chuangqiang != null && wallGUID != menqiang)
                    {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                        RoomPointDto point1;
                        RoomPointDto point2;
                        ShareMethods.GetWallBeginAndEndPoint(wallDto, out point1, out point2);
                        Vector2 startPoint = new Vector2((float)point1.x, (float)point1.y);
                        Vector2 endPoint = new Vector2((float)point2.x, (float)point2.y);
                        // In a four-wall room the end of the menqiang wall nearer the door is
                        // used: its start when isQuQidian is false, its end when true. A wall
                        // touching that corner becomes linmenqiang, and a later match overwrites
                        // an earlier one.
                        if (weldeFenRoomDto.WallGUIDList.Count == 4)
                        {
                            RoomWallDto doorWallDto = ShareMethods.GetWallDataByGUID(menqiang);
                            RoomPointDto doorWallBeginDto;
                            RoomPointDto doorWallEndDto;
                            ShareMethods.GetWallBeginAndEndPoint(doorWallDto, out doorWallBeginDto, out doorWallEndDto);
                            if (doorWallBeginDto != null && doorWallEndDto != null)
                            {
                                Vector2 doorWallStart = new Vector2((float)doorWallBeginDto.x, (float)doorWallBeginDto.y);
                                Vector2 doorWallEnd = new Vector2((float)doorWallEndDto.x, (float)doorWallEndDto.y);
                                if (isQuQidian == false)
                                {
                                    if (doorWallStart == startPoint || doorWallStart == endPoint)
                                    {
                                        linmenqiang = wallDto.gUID;
                                    }
                                }
                                else
                                {
                                    if (doorWallEnd == startPoint || doorWallEnd == endPoint)
                                    {
                                        linmenqiang = wallDto.gUID;
                                    }
                                }
                                
                            }
                           
                        }

                        // For more than four walls, both door-wall corners from the first loop are
                        // checked. A wall touching doorEndPoint becomes linmenqiang2 and one
                        // touching doorStartPoint becomes linmenqiang. Rooms with fewer than four
                        // walls get neither here.
                        if (weldeFenRoomDto.WallGUIDList.Count > 4)
                        {

                            //开头挨门墙
                            if (startPoint == doorEndPoint || endPoint == doorEndPoint)
                            {
                                linmenqiang2 = wallGUID;
                            }

                            //末尾挨门墙墙
                            
                            if (endPoint == doorStartPoint || startPoint == doorStartPoint)
                            {
                                linmenqiang = wallGUID;
                            }
                        }

                       
                    }
                }

                //找出离门墙最近的墙GUID  墙长
                Dictionary<string, float> remainingWallLengths = new Dictionary<string, float>();
                // The walls left after the menqiang, chuangqiang, linmenqiang and linmenqiang2
                // roles are the candidates for chuangtouqiang. Deleted walls and walls without
                // both points are skipped.
                foreach (string wallGUID in weldeFenRoomDto.WallGUIDList)
                {
                    if (wallGUID != menqiang && wallGUID != chuangqiang && wallGUID != linmenqiang && wallGUID != linmenqiang2)
                    {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                        if (wallDto == null || wallDto.DeleteStatus == 1) continue;
                        RoomPointDto point1;
                        RoomPointDto point2;
                        ShareMethods.GetWallBeginAndEndPoint(wallDto, out point1, out point2);
                        if (point1 != null && point2 != null)
                        {
                            Vector2 startPoint = new Vector2((float)point1.x, (float)point1.y);
                            Vector2 endPoint = new Vector2((float)point2.x, (float)point2.y);
                            float wallLenght = Vector2.Distance(startPoint, endPoint);
                            remainingWallLengths.Add(wallGUID, wallLenght);//墙的GUID  墙长
                        }

                    }
                }
                // When no candidates remain, chuangtouqiang is not assigned in this method.
                if (remainingWallLengths.Keys.Count > 0)
                {
                    float northLenght = 0;
                    float myLenght = 0;
                    //根据字典中的长度排序
                    Dictionary<string, float> sortedTestDic = (from p in remainingWallLengths orderby p.Value descending select p).ToDictionary(p => p.Key, o => o.Value);
                    string maxLenKey = sortedTestDic.Keys.FirstOrDefault();

                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(maxLenKey);
                    // northLenght is the longest remaining length, and only another wall of
                    // exactly this length can take chuangtouqiang from maxLenKey.
                    northLenght = remainingWallLengths[maxLenKey];
                    //找出离门墙最近的墙的挨墙墙GUID
                    foreach (string wallGUID in sortedTestDic.Keys)
                    {
                        if (wallGUID != maxLenKey)
                        {
                            //与开头挨墙一致
                            myLenght = remainingWallLengths[wallGUID];

                            RoomWallDto otherWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                            RoomPointDto point1;
                            RoomPointDto point2;
                            ShareMethods.GetWallBeginAndEndPoint(otherWallDto, out point1, out point2);

                            if (point1 != null && point2 != null)
                            {
                                Vector2 startPoint = new Vector2((float)point1.x, (float)point1.y);
                                Vector2 endPoint = new Vector2((float)point2.x, (float)point2.y);
                                // The test is exact float equality, so two walls of 399.9 and 400
                                // never tie, while two walls of 400 and 400 do.
                                if (northLenght == myLenght)
                                {
                                    RoomWallDto windowWallDto = ShareMethods.GetWallDataByGUID(chuangqiang);
                                    RoomPointDto windowWallBeginDto;
                                    RoomPointDto windowWallEndDto;
                                    ShareMethods.GetWallBeginAndEndPoint(windowWallDto, out windowWallBeginDto, out windowWallEndDto);

                                    if (windowWallBeginDto != null && windowWallEndDto != null)
                                    {
                                        Vector2 windowWallStart = new Vector2((float)windowWallBeginDto.x, (float)windowWallBeginDto.y);
                                        Vector2 windowWallEnd = new Vector2((float)windowWallEndDto.x, (float)windowWallEndDto.y);
                                        // With more than four walls, a tied wall takes
                                        // chuangtouqiang when it meets the chuangqiang wall
                                        // head-to-tail: its end at the window wall's start, or its
                                        // start at the window wall's end.
                                        if (weldeFenRoomDto.WallGUIDList.Count > 4)
                                        {
                                            //挨开头挨门墙   比如有六条边的情况下,第二根挨门的墙就是挨着开头挨门的墙
                                            if (windowWallStart == endPoint)
                                            {
                                                chuangtouqiang = otherWallDto.gUID;
                                            }
                                            if (windowWallEnd == startPoint)
                                            {
                                                chuangtouqiang = otherWallDto.gUID;
                                            }
                                        }
                                        // With four walls, a tied wall takes chuangtouqiang when
                                        // it touches the menqiang wall at the corner opposite the
                                        // one used for linmenqiang: the end when isQuQidian is
                                        // false, the start when true.
                                        if (weldeFenRoomDto.WallGUIDList.Count == 4)
                                        {
                                            RoomWallDto doorWallDto = ShareMethods.GetWallDataByGUID(menqiang);
                                            RoomPointDto doorWallBeginDto;
                                            RoomPointDto doorWallEndDto;
                                            ShareMethods.GetWallBeginAndEndPoint(doorWallDto, out doorWallBeginDto, out doorWallEndDto);
                                            if (doorWallBeginDto != null && doorWallEndDto != null)
                                            {
                                                Vector2 doorWallStart = new Vector2((float)doorWallBeginDto.x, (float)doorWallBeginDto.y);
                                                Vector2 doorWallEnd = new Vector2((float)doorWallEndDto.x, (float)doorWallEndDto.y);



                                                if (isQuQidian == false)
                                                {
                                                    if (doorWallEnd == endPoint || doorWallEnd == startPoint)
                                                    {
                                                        chuangtouqiang = otherWallDto.gUID;
                                                    }
                                                }
                                                else
                                                {
                                                    if (doorWallStart == endPoint || doorWallStart == startPoint)
                                                    {
                                                        chuangtouqiang = otherWallDto.gUID;
                                                    }
                                                }
                                            }
                                            
                                        }
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Only maxLenKey itself reaches this branch.
                            chuangtouqiang = maxLenKey;
                        }
                    }
                }
            }

            // This block runs only when weldeFenRoomDto was found above.
            if (weldeFenRoomDto != null && weldeFenRoomDto.WallGUIDList.Count > 4)
            {
                // For more than four walls, yiguiqiang is searched among walls outside all five
                // roles that meet the chuangtouqiang wall head-to-tail. The chuangtouqiang wall is
                // re-read for every candidate.
                isRectangle = false;
                foreach (string wallGUID in weldeFenRoomDto.WallGUIDList)
                {
                    if (wallGUID != menqiang && wallGUID != chuangqiang && wallGUID != linmenqiang && wallGUID != linmenqiang2 && wallGUID != chuangtouqiang)
                    {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                        RoomPointDto point1;
                        RoomPointDto point2;
                        ShareMethods.GetWallBeginAndEndPoint(wallDto, out point1, out point2);
                        if (point1 != null && point2 != null)
                        {
                            Vector2 startPoint = new Vector2((float)point1.x, (float)point1.y);
                            Vector2 endPoint = new Vector2((float)point2.x, (float)point2.y);


                            RoomWallDto headboardWallDto = ShareMethods.GetWallDataByGUID(chuangtouqiang);
                            RoomPointDto headboardWallBeginDto;
                            RoomPointDto headboardWallEndDto;
                            ShareMethods.GetWallBeginAndEndPoint(headboardWallDto, out headboardWallBeginDto, out headboardWallEndDto);
                            if (headboardWallBeginDto != null && headboardWallEndDto != null)
                            {
                                Vector2 headboardWallStart = new Vector2((float)headboardWallBeginDto.x, (float)headboardWallBeginDto.y);
                                Vector2 headboardWallEnd = new Vector2((float)headboardWallEndDto.x, (float)headboardWallEndDto.y);

                                // A candidate starting where chuangtouqiang ends sets isQuQidian
                                // to true, and one ending where it starts sets it to false. This
                                // replaces the value derived from the door, and a later match
                                // overwrites an earlier one.
                                if (startPoint == headboardWallEnd)
                                {
                                    yiguiqiang = wallGUID;
                                    isQuQidian = true;
                                }

                                if (endPoint == headboardWallStart)
                                {
                                    yiguiqiang = wallGUID;
                                    isQuQidian = false;
                                }
                                // This method does not reset yiguiqiang before the loop, so the
                                // fallback runs only while it is still null. It tries linmenqiang
                                // and then linmenqiang2 with the same head-to-tail test, and it
                                // leaves isQuQidian unchanged.
                                if (yiguiqiang == null)
                                {
                                    RoomWallDto doorStartNeighbourDto = ShareMethods.GetWallDataByGUID(linmenqiang);
                                    RoomPointDto doorStartNeighbourBeginDto;
                                    RoomPointDto doorStartNeighbourEndDto;
                                    ShareMethods.GetWallBeginAndEndPoint(doorStartNeighbourDto, out doorStartNeighbourBeginDto, out doorStartNeighbourEndDto);
                                    if (doorStartNeighbourBeginDto != null && doorStartNeighbourEndDto != null)
                                    {
                                        Vector2 doorStartNeighbourStart = new Vector2((float)doorStartNeighbourBeginDto.x, (float)doorStartNeighbourBeginDto.y);
                                        Vector2 doorStartNeighbourEnd = new Vector2((float)doorStartNeighbourEndDto.x, (float)doorStartNeighbourEndDto.y);


                                        if (doorStartNeighbourStart == headboardWallEnd)
                                        {
                                            yiguiqiang = linmenqiang;
                                        }
                                        if (doorStartNeighbourEnd == headboardWallStart)
                                        {
                                            yiguiqiang = linmenqiang;
                                        }

                                        if (yiguiqiang == null)
                                        {
                                            RoomWallDto doorEndNeighbourDto = ShareMethods.GetWallDataByGUID(linmenqiang2);
                                            RoomPointDto doorEndNeighbourBeginDto;
                                            RoomPointDto doorEndNeighbourEndDto;
                                            ShareMethods.GetWallBeginAndEndPoint(doorEndNeighbourDto, out doorEndNeighbourBeginDto, out doorEndNeighbourEndDto);
                                            if (doorEndNeighbourBeginDto != null && doorEndNeighbourEndDto != null)
                                            {
                                                Vector2 doorEndNeighbourStart = new Vector2((float)doorEndNeighbourBeginDto.x, (float)doorEndNeighbourBeginDto.y);
                                                Vector2 doorEndNeighbourEnd = new Vector2((float)doorEndNeighbourEndDto.x, (float)doorEndNeighbourEndDto.y);


                                                if (doorEndNeighbourStart == headboardWallEnd)
                                                {
                                                    yiguiqiang = linmenqiang2;
                                                }

                                                if (doorEndNeighbourEnd == headboardWallStart)
                                                {
                                                    yiguiqiang = linmenqiang2;
                                                }
                                            }
                                            
                                        }


                                    }
                                }

                            }

                        }
                    }

                }
            }

            // For four walls, isRectangle stays true only when the menqiang and chuangqiang walls
            // do not meet head-to-tail. When either wall lacks points, isRectangle stays true and
            // yiguiqiang is left as it was.
            if (weldeFenRoomDto != null && weldeFenRoomDto.WallGUIDList.Count == 4)
            {
                isRectangle = true;

                //如果是长方形

                RoomWallDto windowWallDto = ShareMethods.GetWallDataByGUID(chuangqiang);
                RoomPointDto windowWallBeginDto;
                RoomPointDto windowWallEndDto;
                ShareMethods.GetWallBeginAndEndPoint(windowWallDto, out windowWallBeginDto, out windowWallEndDto);
                if (windowWallBeginDto != null && windowWallEndDto != null)
                {
                    Vector2 windowWallStart = new Vector2((float)windowWallBeginDto.x, (float)windowWallBeginDto.y);
                    Vector2 windowWallEnd = new Vector2((float)windowWallEndDto.x, (float)windowWallEndDto.y);

                    RoomWallDto doorWallDto = ShareMethods.GetWallDataByGUID(menqiang);
                    RoomPointDto doorWallBeginDto;
                    RoomPointDto doorWallEndDto;
                    ShareMethods.GetWallBeginAndEndPoint(doorWallDto, out doorWallBeginDto, out doorWallEndDto);
                    if (doorWallBeginDto != null && doorWallEndDto != null)
                    {
                        Vector2 doorWallStart = new Vector2((float)doorWallBeginDto.x, (float)doorWallBeginDto.y);
                        Vector2 doorWallEnd = new Vector2((float)doorWallEndDto.x, (float)doorWallEndDto.y);



                        // The window wall starting at the door wall's end, or the door wall
                        // starting at the window wall's end, means the two walls share a corner.
                        // yiguiqiang then takes linmenqiang.
                        if (windowWallStart == doorWallEnd || doorWallStart == windowWallEnd)
                        {
                            isRectangle = false;
                            yiguiqiang = linmenqiang;
                            // linmenqiang can equal chuangqiang here. In that case yiguiqiang
                            // becomes the last wall in the list that is none of menqiang,
                            // chuangqiang and chuangtouqiang.
                            if (yiguiqiang == chuangqiang)
                            {
                                foreach (string wallGUID in weldeFenRoomDto.WallGUIDList)
                                {
                                    if (wallGUID != menqiang && wallGUID != chuangqiang && wallGUID != chuangtouqiang)
                                    {
                                        yiguiqiang = wallGUID;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When door and window walls do not share a corner, yiguiqiang is the
                            // menqiang wall itself.
                            yiguiqiang = menqiang;
                        }
                    } 
                    
                }

            }
        

    }






    /// <summary>
    /// 客厅
    /// </summary>
    public void aLivingRoom()
    {
        // weldeFenRoomDto is not reloaded here, so this method works on whatever room an earlier
        // call such as TestingWhetherPut or CancelMatch left in it. It fills the same door and
        // window fields plus the window-neighbour, shafaqiang and dianshiqiang fields.
        clearWallName();
        RoomDto roomDto = weldeFenRoomDto;
        if (roomDto != null)
        {
            foreach (string wallGUID in roomDto.WallGUIDList)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                // Unlike the bedroom door loop, missing or deleted walls are skipped before their
                // lists are read.
                if (wallDto == null || wallDto.DeleteStatus == 1) continue;
                if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto wallDoorDto in wallDto.WallDoorList)
                    {
                        if (wallDoorDto.DeleteStatus == 0)
                        {
                            // Once menqiang is non-null, every later active door only breaks. So
                            // the first active door in wall order decides menqiang and isQuQidian,
                            // unless menqiang already held a value on entry.
                            if (menqiang != null)
                            {
                                break;
                            }
                            else
                            {
                                menqiang = wallDoorDto.wallGUID;
                                RoomWallDto doorWallDto = ShareMethods.GetWallDataByGUID(menqiang);

                                RoomPointDto point1;
                                RoomPointDto point2;
                                ShareMethods.GetWallBeginAndEndPoint(doorWallDto, out point1, out point2);

                                double start = wallDoorDto.distanceFromStart;
                                if (point1 != null && point2 != null)
                                {
                                    Vector2 startPoint = new Vector2((float)point1.x, (float)point1.y);
                                    Vector2 endPoint = new Vector2((float)point2.x, (float)point2.y);
                                    float lenght = Vector2.Distance(startPoint, endPoint);
                                    float end = lenght - (float)start;
                                    if (start > end)
                                    {
                                        isQuQidian = true;
                                    }
                                    else
                                    {
                                        isQuQidian = false;
                                    }
                                    // The break is reached only when both points exist. Otherwise
                                    // the next active door on the same wall meets the non-null
                                    // menqiang and breaks instead.
                                    break;
                                }
                            }

                        }
                    }
                }




                // There is no break in the window loop, so every active window on every wall runs
                // this block. The last one decides chuangqiang, chuanghuL, chuangWallLength and
                // the two window neighbours.
                if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto wallWindowDto in wallDto.WallWindowList)
                    {
                        if (wallWindowDto != null && wallWindowDto.DeleteStatus == 0)
                        {
                            chuangqiang = wallWindowDto.wallGUID;
                            string[] origin = wallWindowDto.originalSize.Split('_');
                            chuanghuL = float.Parse(origin[0]) / 10;


                            RoomWallDto windowWallDto = ShareMethods.GetWallDataByGUID(chuangqiang);
                            RoomPointDto point1;
                            RoomPointDto point2;
                            ShareMethods.GetWallBeginAndEndPoint(windowWallDto, out point1, out point2);

                            if (point1 != null && point2 != null)
                            {
                                Vector2 startPoint = new Vector2((float)point1.x, (float)point1.y);
                                Vector2 endPoint = new Vector2((float)point2.x, (float)point2.y);
                                chuangWallLength = Vector2.Distance(startPoint, endPoint);
                                //获取窗墙的挨墙 找到其相邻的墙墙
                                foreach (string gUID in roomDto.WallGUIDList)
                                {
                                    if (gUID != chuangqiang)
                                    {
                                        RoomWallDto otherWallDto = ShareMethods.GetWallDataByGUID(gUID);
                                        RoomPointDto otherWallBeginDto;
                                        RoomPointDto otherWallEndDto;
                                        ShareMethods.GetWallBeginAndEndPoint(otherWallDto, out otherWallBeginDto, out otherWallEndDto);
                                        if (otherWallBeginDto != null && otherWallEndDto != null)
                                        {
                                            Vector2 otherWallStart = new Vector2((float)otherWallBeginDto.x, (float)otherWallBeginDto.y);
                                            Vector2 otherWallEnd = new Vector2((float)otherWallEndDto.x, (float)otherWallEndDto.y);

                                            //与开头挨墙一致
                                            if (otherWallStart == startPoint || otherWallEnd == startPoint)
                                            {
                                                linchuangqiangLength = Vector2.Distance(otherWallStart, otherWallEnd);//挨窗墙的长度

                                                linchuangqiang = otherWallDto.gUID;
                                            }
                                            else if (otherWallEnd == endPoint || otherWallStart == endPoint)
                                            {
                                                linchuangqiang2Length = Vector2.Distance(otherWallStart, otherWallEnd);//开头挨窗墙的长度

                                                linchuangqiang2 = otherWallDto.gUID;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }

            // The window wall's neighbour at its start is checked only when one was found.
            RoomWallDto windowStartNeighbourDto = ShareMethods.GetWallDataByGUID(linchuangqiang);
            // Each active door on linchuangqiang adjusts linchuangqiangLength and then makes
            // linchuangqiang2 the sofa wall (shafaqiang) and linchuangqiang the TV wall
            // (dianshiqiang). The roles are set even when neither endpoint test matches, as long
            // as both walls have points.
            if (windowStartNeighbourDto != null && windowStartNeighbourDto.WallDoorList != null && windowStartNeighbourDto.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto wallDoorDto in windowStartNeighbourDto.WallDoorList)
                {
                    if (wallDoorDto != null && wallDoorDto.DeleteStatus == 0)
                    {
                        RoomWallDto windowWallDto = ShareMethods.GetWallDataByGUID(chuangqiang);
                        RoomPointDto point1;
                        RoomPointDto point2;
                        ShareMethods.GetWallBeginAndEndPoint(windowWallDto, out point1, out point2);

                        if (point1 != null && point2 != null)
                        {
                            Vector2 startPoint = new Vector2((float)point1.x, (float)point1.y);
                            Vector2 endPoint = new Vector2((float)point2.x, (float)point2.y);


                            RoomWallDto neighbourDto = ShareMethods.GetWallDataByGUID(linchuangqiang);
                            RoomPointDto neighbourBeginDto;
                            RoomPointDto neighbourEndDto;
                            ShareMethods.GetWallBeginAndEndPoint(neighbourDto, out neighbourBeginDto, out neighbourEndDto);

                            if (neighbourBeginDto != null && neighbourEndDto != null)
                            {
                                Vector2 neighbourStart = new Vector2((float)neighbourBeginDto.x, (float)neighbourBeginDto.y);
                                Vector2 neighbourEnd = new Vector2((float)neighbourEndDto.x, (float)neighbourEndDto.y);



                                // When the neighbour starts at the window wall's end, the usable
                                // length is the door offset minus the door width. For example, an
                                // offset of 300 and origin "900_2100" gives 300 - 90 = 210. The
                                // first field of originalSize is used here, scaled as in the window
                                // code above.
                                if (neighbourStart == endPoint)
                                {
                                    string[] origin = wallDoorDto.originalSize.Split('_');//标准宽
                                    linchuangqiangLength = (float)wallDoorDto.distanceFromStart - float.Parse(origin[0]) / 10;
                                }
                                else if (neighbourEnd == startPoint)
                                {
                                    string[] origin = wallDoorDto.originalSize.Split('_');//标准宽
                                    // When the neighbour ends at the window wall's start, the
                                    // usable length is the wall length minus the door offset minus
                                    // the door width.
                                    linchuangqiangLength = linchuangqiangLength - (float)wallDoorDto.distanceFromStart;
                                    linchuangqiangLength = linchuangqiangLength - float.Parse(origin[0]) / 10;
                                }
                                shafaqiang = linchuangqiang2;
                                dianshiqiang = linchuangqiang;
                            } 
                        }
                    }
                }
            }


            // This mirrors the block above for the wall touching the window wall's end. A door
            // here makes linchuangqiang the shafaqiang2 wall and linchuangqiang2 the dianshiqiang
            // wall.
            RoomWallDto windowEndNeighbourDto = ShareMethods.GetWallDataByGUID(linchuangqiang2);
            if (windowEndNeighbourDto != null && windowEndNeighbourDto.WallDoorList != null && windowEndNeighbourDto.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto wallDoorDto in windowEndNeighbourDto.WallDoorList)
                {
                    if (wallDoorDto != null && wallDoorDto.DeleteStatus == 0)
                    {
                        RoomWallDto windowWallDto = ShareMethods.GetWallDataByGUID(chuangqiang);
                        RoomPointDto point1;
                        RoomPointDto point2;
                        ShareMethods.GetWallBeginAndEndPoint(windowWallDto, out point1, out point2);

                        if (point1 != null && point2 != null)
                        {
                            Vector2 startPoint = new Vector2((float)point1.x, (float)point1.y);
                            Vector2 endPoint = new Vector2((float)point2.x, (float)point2.y);


                            RoomWallDto neighbourDto = ShareMethods.GetWallDataByGUID(linchuangqiang2);
                            RoomPointDto neighbourBeginDto;
                            RoomPointDto neighbourEndDto;
                            ShareMethods.GetWallBeginAndEndPoint(neighbourDto, out neighbourBeginDto, out neighbourEndDto);
                            if (neighbourBeginDto != null && neighbourEndDto != null)
                            {
                                Vector2 neighbourStart = new Vector2((float)neighbourBeginDto.x, (float)neighbourBeginDto.y);
                                Vector2 neighbourEnd = new Vector2((float)neighbourEndDto.x, (float)neighbourEndDto.y);

                                //与开头挨墙一致
                                if (neighbourStart == endPoint)
                                {

                                    string[] origin = wallDoorDto.originalSize.Split('_');//标准宽
                                    linchuangqiang2Length = (float)wallDoorDto.distanceFromStart - float.Parse(origin[0]) / 10;
                                }
                                else if (neighbourEnd == startPoint)
                                {
                                    string[] origin = wallDoorDto.originalSize.Split('_');//标准宽
                                    // For a neighbour 400 long, a door offset of 150 and
                                    // originalSize "800_2000", the result is 400 - 150 - 80 = 170.
                                    linchuangqiang2Length = linchuangqiang2Length - (float)wallDoorDto.distanceFromStart;
                                    linchuangqiang2Length = linchuangqiang2Length - float.Parse(origin[0]) / 10;
                                }
                                shafaqiang2 = linchuangqiang;
                                dianshiqiang = linchuangqiang2;
                            }

                        }
                    }
                }
            }

            // The fallback runs whenever shafaqiang2 is still null. So after only the
            // linchuangqiang door block has run, its shafaqiang choice is replaced here by the
            // length comparison, which now uses the door-reduced linchuangqiangLength.
            if (shafaqiang2 == null || (shafaqiang == null && dianshiqiang == null))
            {
                // The longer neighbour becomes shafaqiang and the other dianshiqiang. For lengths
                // 420 and 350, linchuangqiang2 is the longer and takes shafaqiang.
                if (linchuangqiang2Length > linchuangqiangLength)
                {
                    //用沙发靠近长墙
                    shafaqiang = linchuangqiang2;
                    dianshiqiang = linchuangqiang;
                }
                else if (linchuangqiang2Length < linchuangqiangLength)
                {
                    shafaqiang = linchuangqiang;
                    dianshiqiang = linchuangqiang2;
                }
                else if (linchuangqiang2Length == linchuangqiangLength)
                {

                    //用沙发靠近入户门的墙

                    double start = 0;

                    // Only the first active door on the menqiang wall counts, because of the break
                    // at its end. menqiang is reassigned from that door's wallGUID.
                    RoomWallDto doorWallDto = ShareMethods.GetWallDataByGUID(menqiang);
                    foreach (RoomWallDoorDto wallDoorDto in doorWallDto.WallDoorList)
                    {
                        if (wallDoorDto.DeleteStatus == 0)
                        {
                            menqiang = wallDoorDto.wallGUID;

                            RoomPointDto point1;
                            RoomPointDto point2;
                            ShareMethods.GetWallBeginAndEndPoint(doorWallDto, out point1, out point2);
                            start = wallDoorDto.distanceFromStart;
                            if (point1 != null && point2 != null)
                            {
                                Vector2 startPoint = new Vector2((float)point1.x, (float)point1.y);
                                Vector2 endPoint = new Vector2((float)point2.x, (float)point2.y);
                                float lenght = Vector2.Distance(startPoint, endPoint);
                                float end = lenght - (float)start;
                                // The same offset rule as before applies: a door nearer the wall's
                                // end (offset 320 on a 500 wall) gives shafaqiang to
                                // linchuangqiang2; otherwise, including an exact middle, it goes
                                // to linchuangqiang.
                                if (start > end)
                                {
                                    isQuQidian = true;
                                    shafaqiang = linchuangqiang2;
                                    dianshiqiang = linchuangqiang;
                                }
                                else
                                {
                                    isQuQidian = false;
                                    shafaqiang = linchuangqiang;
                                    dianshiqiang = linchuangqiang2;
                                }

                                
                            }



                            break;
                        }
                    }
                }
            }
        }
    }



    
    /// <summary>
    /// Returns the first product in pros whose categoryName equals cagegoryName exactly and that
    /// has at least one model. It returns null for an empty list or when nothing matches.
    /// </summary>
    Products getProductsByCategoryNameFromProList(string cagegoryName, List<Products> pros) {
        Products  wantPro = null;
        foreach (var p in pros)
        {
            if(p.categoryName == cagegoryName)
            { 
                if (p.ModelList.Count > 0)
                {
                    wantPro = p;
                    break;
                }
                
            }
        }
        return wantPro;
    }



    /// <summary>
    /// Only the string "1" continues. It turns the loading state on and loads the room stored in
    /// AIRoomID by TestingWhetherPut. Any other value, null included, only sends "0".
    /// </summary>
    public void AiRoomIsContinue(string num)
    {
        if (num == "1")
        {
            CUserInterface.fnSetLoading("1");
            loadProduct(AIRoomID);
        }
        else { CUserInterface.fnSetLoading("0"); }
        
    }

    public void CancelMatch()
    {
        // The steps run in this order: the products are cleared using the current room before the
        // house data is replaced, and pending downloads and coroutines stop before the data swap.
        CSencesController.Instance.fnreturnAiRoomComplete();
        FastLoadShowRoom.current.ClearChooseRoomAllProduct(weldeFenRoomDto);
        DownloadManage.downloadManage.clearSceneDeleteWaitingLoad();
        // StopAllCoroutines stops only coroutines started on this MonoBehaviour. The coroutine
        // that RestoreRoomClearFrontProduct starts afterwards is not affected.
        StopAllCoroutines();
        ShareMethods.shareMethods.cancelURL();
        ShareMethods.currentProgramData = null;
        // currentProgramData is rebuilt by parsing oldHouseJson with LitJson's JsonMapper into a
        // HouseLayoutSolutionDto.
        ShareMethods.currentProgramData = JsonMapper.ToObject<HouseLayoutSolutionDto>(oldHouseJson);
        // The room is looked up again only after the swap, so the restore step receives the lookup
        // result made against the rebuilt data, not the room fetched before it.
        weldeFenRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        RestoreRoomClearFrontProduct(weldeFenRoomDto);
    }

    public void RestoreRoomClearFrontProduct(RoomDto room)
    {
        // Starts the 2D floor texture coroutine, re-creates every matching non-deleted product of
        // the room, and then removes the occlusion object. The room parameter is not read.
        StartCoroutine(DrawRoomScript.drawRoomScript.SetAll2DFloorTexture());

        // The loop body runs only when the product list has at least one entry.
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {
            foreach (RoomProductDto wallProduct in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // Products are filtered by a substring match of their room GUID against
                // weldeFenRoomDto, not the room parameter; products with no room GUID are skipped.
                if (wallProduct.RoomDtoGuid == null || !weldeFenRoomDto.gUID.Contains(wallProduct.RoomDtoGuid)) { continue; }
                if (wallProduct.DeleteStatus == 1) { continue; }

                // A wallGUID longer than five characters that contains "Floor" or "Ceil" is
                // cleared to the empty string before the product is re-created. Null or shorter
                // values are left unchanged.
                if (wallProduct.wallGUID!=null && wallProduct.wallGUID.Length > 5) {
                    if (wallProduct.wallGUID.Contains("Floor") || wallProduct.wallGUID.Contains("Ceil")) {
                        wallProduct.wallGUID =string.Empty;
                    }
                }
               

                GameObject inObject = ShareMethods.GetProductGObj(wallProduct.gUID);
                // A product whose productID is unknown to fnGetProducts gets no image download, no
                // loading box and no room binding.
                Products pro = CSencesController.Instance.fnGetProducts(wallProduct.productID);
                if (pro != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(pro.ButtonImageUrl, pro);
                    // A 2D loading box is created only for categories that isOnlyCreateIn3D does
                    // not report as 3D-only.
                    if (!ShareMethods.shareMethods.isOnlyCreateIn3D(wallProduct.categoryID))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(wallProduct, pro, false);
                    }

                    if (wallProduct.RoomDtoGuid != null && wallProduct.RoomDtoGuid != string.Empty)
                    {
                        // The product is bound in the 2D house only when its RoomDtoGuid resolves
                        // to a room, and the room's own gUID is passed on.
                        RoomDto rd = ShareMethods.GetRoomDtoDataByGUID(wallProduct.RoomDtoGuid);
                        if (rd != null)
                        {
                            CHouse2D.cHouse2D.SetProductInRoomByGUID(wallProduct.gUID, rd.gUID);
                        }
                    }
                }

            }
        }

        // After the products are re-created, a child named "RoomOcclusionCulling" under
        // houseAnchor, if there is one, is destroyed. Unity carries out Destroy at the end of the
        // frame.
        GameObject go = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
        if (go != null)
        {
            Destroy(go);
        }
        
    }

    /// <summary>
    /// 匹配成功的商品能否写进AIRoom
    /// </summary>
    public void TestingWhetherPut(string AIRoomGUID) {
        // AIRoomID is null while returniOSAiRoomHaveDataIsContinue runs.
        AIRoomID = null;
        MyDBAIRoomData aRoomData = CSencesController.Instance.fnGetAIRoomData(AIRoomGUID);
        // The clicked room is reloaded here, and aLivingRoom later reads this stored value.
        weldeFenRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);


        bool isContinue = returniOSAiRoomHaveDataIsContinue(AIRoomGUID);

        // AIRoomID is stored whatever the answer was. When isContinue is false, a later
        // AiRoomIsContinue("1") can still load this room.
        AIRoomID = AIRoomGUID;
        if (isContinue)
        {
            loadProduct(AIRoomGUID);
        }
    }
}
