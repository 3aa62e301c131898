/*
 * Serves as the scene-wide singleton that holds the layout solution of points and walls and syncs
 * it with the DTO lists in ShareMethods.currentProgramData. Start sets Instance and empty lists,
 * so other members rely on Start having run. AthenaJsonStr serializes the layout, which wall
 * resizing stores as an undo snapshot, and SetAthenaHouseLayoutSolutionByJson replaces it.
 * CreateRoomDtoByAthenaRoom pushes the layout into the DTO lists by marking everything deleted and
 * reviving matches. CreateAthenaRoomByRoomDto rebuilds the layout from non-deleted DTOs, and
 * DeleteObj destroys the objects of DTOs left marked deleted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DORBERIX;
using Newtonsoft.Json;
using UnityEngine.UI;

public class DrawHouseV2SenseController : MonoBehaviour
{
    //new point to do struct.
    public FromPointToDo fromPointToDo;



    /// <summary>
    /// Assigned in Start; if more than one instance starts, the last one to start wins.
    /// </summary>
    public static DrawHouseV2SenseController Instance { get; set; }

    /// <summary>
    /// Its Points list is also edited directly by Athena2DPointEdit when points merge.
    /// </summary>
    public AthenaHouseLayoutSolution athenaHouseLayoutSolution { get; private set; }

    // Use this for initialization
    void Start()
    {
        Instance = this;
        fromPointToDo = new FromPointToDo();
        athenaHouseLayoutSolution = new AthenaHouseLayoutSolution();
        athenaHouseLayoutSolution.Points = new List<AthenaPoint>();
        athenaHouseLayoutSolution.Walls = new List<AthenaWall>();
    }

    /// <summary>
    /// serialize all points and walls of the layout solution into a json string
    /// </summary>
    public string AthenaJsonStr
    {
        get
        {
            return JsonConvert.SerializeObject(athenaHouseLayoutSolution);
        }

    }

    /// <summary>
    /// set the json file to athenaHouse AnenaLayOut message
    /// </summary>
    /// <param name="json"></param>
    public void SetAthenaHouseLayoutSolutionByJson(string json)
    {
        // Replaces the whole layout object, so references taken earlier to its lists no longer
        // reflect the layout.
        athenaHouseLayoutSolution = JsonConvert.DeserializeObject<AthenaHouseLayoutSolution>(json);
    }

    /// <summary>
    /// current point to pointDto 
    /// </summary>
    /// <param name="PointDto"></param>
    public void TranslateToAthenaPoint(RoomPointDto PointDto)
    {
        // Adds to the Instance layout rather than this object's; the two differ only if several
        // instances exist.
        Instance.athenaHouseLayoutSolution.Points.Add(new AthenaPoint(PointDto));
    }

    /// <summary>
    /// current wall to walldto
    /// </summary>
    /// <param name="WallDto"></param>
    public void TranslateToAthenaWall(RoomWallDto WallDto)
    {
        Instance.athenaHouseLayoutSolution.Walls.Add(new AthenaWall(WallDto));
    }

    /// <summary>
    /// return pointDto by athenaPoint
    /// </summary>
    /// <param name="athenaPoint"></param>
    /// <returns></returns>
    public RoomPointDto APointDtoFromAthenaPoint(AthenaPoint athenaPoint)
    {
        RoomPointDto tempPoint = new RoomPointDto();
        tempPoint.gUID = athenaPoint.GUID;
        tempPoint.x = athenaPoint.X;
        // The layout's Z coordinate becomes the DTO's y; X maps straight to x.
        tempPoint.y = athenaPoint.Z;
        return tempPoint;
    }

    /// <summary>
    /// translate: current Athena point to point
    /// </summary>
    /// <param name="roomPointDtos"></param>
    public void TranslateToPointDto(out List<RoomPointDto> roomPointDtos)
    {
        roomPointDtos = new List<RoomPointDto>();

        foreach (AthenaPoint p in Instance.athenaHouseLayoutSolution.Points)
        {
            RoomPointDto tempPoint = new RoomPointDto();
            tempPoint.gUID = p.GUID;
            tempPoint.x = p.X;
            tempPoint.y = p.Z;
            // Every converted point is marked not deleted.
            tempPoint.DeleteStatus = (int)DeleteOrNotType.DeleteNot;
            roomPointDtos.Add(tempPoint);
        }
    }

    /// <summary>
    /// translate: current Athena Wall to wall
    /// </summary>
    /// <param name="roomWall"></param>
    /// <param name="roomWallDtos"></param>
    public void TranslateToWallDto(List<AthenaWall> roomWall, out List<RoomWallDto> roomWallDtos)
    {
        roomWallDtos = new List<RoomWallDto>();
        foreach (AthenaWall w in roomWall)
        {
            RoomWallDto tempRoomWallDto = new RoomWallDto();
            tempRoomWallDto.gUID = w.GUID;
            tempRoomWallDto.BeginPointGUID = w.StartingPoint;
            tempRoomWallDto.EndPointGUID = w.EndingPoint;
            tempRoomWallDto.DeleteStatus = (int)DeleteOrNotType.DeleteNot;
            // Thickness is always ShareMethods.lineWidth rather than a value taken from the wall.
            tempRoomWallDto.thickness = ShareMethods.lineWidth;
            roomWallDtos.Add(tempRoomWallDto);
        }
    }
    /// <summary>
    /// Same conversion as the overload above, but over the layout's own walls.
    /// </summary>
    public void TranslateToWallDto(out List<RoomWallDto> roomWallDtos)
    {
        roomWallDtos = new List<RoomWallDto>();
        foreach (AthenaWall w in Instance.athenaHouseLayoutSolution.Walls)
        {
            RoomWallDto tempRoomWallDto = new RoomWallDto();
            tempRoomWallDto.gUID = w.GUID;
            tempRoomWallDto.BeginPointGUID = w.StartingPoint;
            tempRoomWallDto.EndPointGUID = w.EndingPoint;
            tempRoomWallDto.DeleteStatus = (int)DeleteOrNotType.DeleteNot;
            tempRoomWallDto.thickness = ShareMethods.lineWidth;
            roomWallDtos.Add(tempRoomWallDto);
        }
    }

    /// <summary>
    /// destroy the game objects of walls and points marked as deleted
    /// </summary>
    public void DeleteObj()
    {
        // Only destroys game objects; the deleted DTOs stay in both lists.
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            if (ShareMethods.currentProgramData.WallList[i].DeleteStatus == (int)DeleteOrNotType.DeleteYes)
            {
                Destroy(ShareMethods.GetWallGObj(ShareMethods.currentProgramData.WallList[i]));
            }
        }


        for (int j = 0; j < ShareMethods.currentProgramData.PointList.Count; j++)
        {
            if (ShareMethods.currentProgramData.PointList[j].DeleteStatus == (int)DeleteOrNotType.DeleteYes)
            {
                Destroy(ShareMethods.GetPointGObj(ShareMethods.currentProgramData.PointList[j]));
            }
        }
    }

    /// <summary>
    /// athena message to wall and point dto 
    /// </summary>
    /// <param name="isCreatePoint"></param>
    public void CreateRoomDtoByAthenaRoom(bool isCreatePoint = true)
    {
        // Layouts of the Hourse provider type, and plans the drawing engine holds (version 2), are left unchanged.
        if (ShareMethods.currentProgramData.basicsProviderType == (int)BasicsProviderType.Hourse || ShareMethods.currentProgramData.ProviderVersion == 2)//auto room
        {
            // Leaves the DTO lists and objects unchanged for these program types.
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateRoomDtoByAthenaRoom");
        List<RoomPointDto> allPointlist = new List<RoomPointDto>();
        List<RoomWallDto> allWalllist = new List<RoomWallDto>();
        List<RoomDto> roomlist = new List<RoomDto>();
        Instance.TranslateToPointDto(out allPointlist);    //translate the aethenapoints to pointDto
        Instance.TranslateToWallDto(out allWalllist);      //translate the aethenawall to wallDto
        bool IsExist = false;
        bool IsWallExist = false;

        for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)
        {
            if (ShareMethods.currentProgramData.PointList[i] == null)
            {
                continue;
            }
            // Every existing point DTO is marked deleted first, and matches found below are
            // revived. For example, DTOs {A,B} and layout {A,C} leave A updated, C appended and B
            // marked deleted for DeleteObj.
            ShareMethods.currentProgramData.PointList[i].DeleteStatus = (int)DeleteOrNotType.DeleteYes;
        }
        foreach (RoomPointDto tempPointDto in allPointlist)//traverse all points
        {
            IsExist = false;
            for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)// compare two lists to see sense wheter or not ocure same datas
            {
                if (ShareMethods.currentProgramData.PointList[i] == null)
                {
                    continue;
                }
                // Matches by GUID and stops at the first match, so a later DTO with the same GUID
                // stays marked deleted.
                if (tempPointDto.gUID.Equals(ShareMethods.currentProgramData.PointList[i].gUID)) //have some data is similar
                {
                    IsExist = true;
                    ShareMethods.currentProgramData.PointList[i].x = tempPointDto.x;
                    ShareMethods.currentProgramData.PointList[i].y = tempPointDto.y;
                    ShareMethods.currentProgramData.PointList[i].DeleteStatus = (int)DeleteOrNotType.DeleteNot;
                    // create obj
                    if (isCreatePoint)
                    {
                        // With isCreatePoint, an object is created for every surviving point,
                        // matched or new.
                        DrawHouseImage.current.CreatePointGObj(ShareMethods.currentProgramData.PointList[i], ShareMethods.currentProgramData.PointList[i].MyV2(), true);
                    }
                    break;
                }
            }
            if (!IsExist)
            {
                // Appends the DTO built by TranslateToPointDto, which is already marked not
                // deleted.
                ShareMethods.currentProgramData.PointList.Add(tempPointDto);
                // create obj
                if (isCreatePoint)
                {
                    DrawHouseImage.current.CreatePointGObj(tempPointDto, tempPointDto.MyV2(), true);
                }
            }
        }

        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            if (ShareMethods.currentProgramData.WallList[i] == null)
            {
                continue;
            }
            // Walls follow the same mark-then-revive pattern as points.
            ShareMethods.currentProgramData.WallList[i].DeleteStatus = (int)DeleteOrNotType.DeleteYes;
        }
        foreach (RoomWallDto tempWallDto in allWalllist)//traverse all walls
        {
            IsWallExist = false;
            for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
            {
                if (ShareMethods.currentProgramData.WallList[i] == null)
                {
                    continue;
                }
                if (tempWallDto.gUID.Equals(ShareMethods.currentProgramData.WallList[i].gUID)) //have some data is similar
                {
                    IsWallExist = true;
                    // Only the endpoint GUIDs and status are updated, so an existing wall DTO
                    // keeps its thickness; new walls get lineWidth.
                    ShareMethods.currentProgramData.WallList[i].BeginPointGUID = tempWallDto.BeginPointGUID;
                    ShareMethods.currentProgramData.WallList[i].EndPointGUID = tempWallDto.EndPointGUID;
                    ShareMethods.currentProgramData.WallList[i].DeleteStatus = (int)DeleteOrNotType.DeleteNot;
                    break;
                }
            }

            if (!IsWallExist)
            {
                ShareMethods.currentProgramData.WallList.Add(tempWallDto);
            }
        }
    }

    /// <summary>
    /// RoomPoints and roomwall  to junctions to backods
    /// </summary>
    public void CreateAthenaRoomByRoomDto()
    {
        if (Instance.athenaHouseLayoutSolution.Points != null)
        {
            // Lists are cleared in place and refilled from the DTOs, skipping null and deleted
            // entries.
            Instance.athenaHouseLayoutSolution.Points.Clear();
        }
        if (Instance.athenaHouseLayoutSolution.Walls != null)
        {
            Instance.athenaHouseLayoutSolution.Walls.Clear();
        }
        foreach (RoomPointDto tempPointDto in ShareMethods.currentProgramData.PointList)   //traverse all points
        {
            if (tempPointDto == null || tempPointDto.DeleteStatus == (int)DeleteOrNotType.DeleteYes)
            {
                continue;
            }
            TranslateToAthenaPoint(tempPointDto);
        }

        foreach (RoomWallDto tempWallDto in ShareMethods.currentProgramData.WallList)   //traverse all walls
        {
            if (tempWallDto == null || tempWallDto.DeleteStatus == (int)DeleteOrNotType.DeleteYes)
            {
                continue;
            }
            TranslateToAthenaWall(tempWallDto);
        }
    }

    /// <summary>
    /// add function for match single 2017.5.9
    /// </summary>
    public void clearAllData()
    {
        // Empties both lists in place, keeping the same list objects.
        Instance.athenaHouseLayoutSolution.Walls.Clear();
        Instance.athenaHouseLayoutSolution.Points.Clear();
    }

}
