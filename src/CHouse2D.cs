/*
 * Handles what happens in the 2D floor plan after a door, window, wall hole or furniture item is
 * placed, dragged, rotated or ungrouped, and mirrors each change into the 3D scene and the shared
 * program data in ShareMethods.currentProgramData. Door, window and hole methods project the
 * object's position perpendicularly onto the nearest or the first suitable wall, snap and turn it
 * there, move its DTO between the walls' lists and have CHouse3D rebuild the wall meshes.
 * Furniture methods snap items against room walls, test footprint overlaps with other products,
 * settle stacked items and bedding links, and keep each DTO's "x_y" coordinate string and angle in
 * step with the 2D transform. Stacked products follow a moved or rotated item through
 * record-then-restore passes that reparent them and remember the old parent in dictionaries. Awake
 * must run before other code uses the static cHouse2D, and Start must find HouseAnchor and
 * CHouse3D before any method that reads drawRoomScript.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System;

public class CHouse2D : MonoBehaviour {

    public Texture textMenTop;
    public Texture textChuangTop;
    public GameObject _2DTopImage;
    DrawRoomScript drawRoomScript;
    public Texture textProductTop;

	public CHouse3D cHouse3D;
    public static CHouse2D cHouse2D;

    /// <summary>
    /// Ratio of Screen.width to ShareMethods.iOSDefScreenWidth on iOS and Android and 1 on other
    /// platforms, set once in Awake; ScreenHeightScale holds the same ratio for the height.
    /// </summary>
    public float ScreenWidthScale;
    public float ScreenHeightScale;

    public GameObject gaTEST;

    /// <summary>
    /// Prefab cloned by fnStartLoadBoxIn3D as the placeholder box for furniture; ga2DBox below is
    /// the one cloned for doors, windows, wall holes and balconies. When the prefab for a product's
    /// kind is unset, no box is created.
    /// </summary>
    public GameObject gaLoadingBox;
    public GameObject ga2DBox;

    private Dictionary<string, List<GameObject>> allwindoorDics;

    private Dictionary<string, float> allguashiDics;

    public Texture loading321;

    /// <summary>
    /// Each box made by fnStartLoadBoxIn3D is appended here; nothing in this class removes entries.
    /// </summary>
    public List<GameObject> gaLoadBox2DList = new List<GameObject>();

    //货物相交时referDto （参照物）
    [HideInInspector]
    public RoomProductDto intersectReferDto;

    //移动的货物
    private FurnitureInfo3D moveFurData;

    private float doorWinBoxFixNum = 10f;

    /// <summary>
    /// Maps the GUID of each stacked 3D product to the transform it was reparented under by
    /// recordOnProductsRelativePos in record mode; restore mode sends the product to that
    /// transform's parent. The ContainsKey test there keeps a product from being recorded twice.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Transform> onProductsRelativePosDic = new Dictionary<string, Transform>();
    /// <summary>
    /// 2D counterpart filled by recordOnProductsRelativePosInDrag2D, mapping stacked product GUID
    /// to the dragged 2D object's transform. EndRotateProduct clears it after an undo-recorded
    /// rotation; until then later record calls skip GUIDs already present.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Transform> onProductsRelativePosInDrag2DDic = new Dictionary<string, Transform>();

    //用于旋转货物
    private List<RoomProductDto> onCurrentProducts = new List<RoomProductDto>();

    /// <summary>
    /// Unity runs Awake before any Start of objects loaded with the scene, so the static cHouse2D
    /// and the screen ratios are ready when other components start.
    /// </summary>
    void Awake()
    {

        if (!ShareMethods.isIOSandAndroid())
        {
            ScreenWidthScale = 1f;
            ScreenHeightScale = 1f;
        }
        else
        {
            // On mobile the scale follows the real screen against the iOS reference size; a device
            // of exactly that size gets 1, as desktop does.
            ScreenWidthScale = Screen.width / ShareMethods.iOSDefScreenWidth;

            ScreenHeightScale = Screen.height / ShareMethods.iOSDefScreenHeight;
        }

        // Static instance used by other classes; a second CHouse2D in the scene would overwrite it
        // in its own Awake.
        cHouse2D = this;
    }

    // Use this for initialization
    void Start()
    {

        // Both lookups go by GameObject name, so the scene must contain objects named HouseAnchor
        // and CHouse3D carrying these components. drawRoomScript is the instance read for
        // houseParent below; other calls go through the static DrawRoomScript.drawRoomScript.
        drawRoomScript = GameObject.Find("HouseAnchor").GetComponent<DrawRoomScript>();

		cHouse3D = GameObject.Find ("CHouse3D").GetComponent<CHouse3D> ();
    }
	
    /// <summary>
    /// Snaps a door or window to the first non-deleted wall, in WallList order, whose line lies
    /// within reach and parents it to that wall's GameObject. Returns false and destroys the object
    /// when no wall qualifies, so a caller must not use the passed object after a false result.
    /// </summary>
    public bool CheckDoorOrWinLoadingBoxWall(GameObject doorOrWin, float minDistance)//检查门窗货物是否过近
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinLoadingBoxWall start");
        bool ishave = false;

        // The first match wins, not the nearest wall: the loop breaks as soon as one wall passes
        // the distance test.
        foreach (RoomWallDto dto in ShareMethods.currentProgramData.WallList)
        {
            if (dto == null || dto.DeleteStatus == 1)
                continue;
            RoomPointDto start = null;
            RoomPointDto end = null;

            ShareMethods.GetWallBeginAndEndPoint(dto, out start, out end);
        
            Vector2 start2D = new Vector2((float)start.x, (float)start.y);
            Vector2 end2D = new Vector2((float)end.x, (float)end.y);

            // The object's local position is read in each pass; only the matching pass changes it,
            // and the loop ends there.
            Vector2 doorvec2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);

            bool isOnSegment = false;

            // Foot of the perpendicular from the object's local position onto the wall's line;
            // isOnSegment is not consulted in this method, so a foot beyond the wall's ends can
            // still be used.
            Vector2 crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, doorvec2, out isOnSegment);
            float doorvec2_cross_distance = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(crosspoint, doorvec2);

            // The distance is never negative, so this accepts anything from 0 up to twice
            // minDistance: with minDistance 10, a wall 15 away passes and one 25 away does not.
            if (Mathf.Abs(doorvec2_cross_distance - minDistance) <= minDistance)//设置的距离范围
            {
                // Only x and y move to the foot point; z keeps the object's drawing depth.
                doorOrWin.transform.localPosition = new Vector3(crosspoint.x, crosspoint.y, doorOrWin.transform.localPosition.z);
                float ang = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start2D, end2D) + 180;
                // Facing is the wall direction plus 180 degrees; this method puts 90 on the Y
                // axis, while the other snapping methods rotate around Z only.
                doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, ang));
                ishave = true;
                // Parenting comes after position and rotation are set, and Unity keeps the world
                // pose when the parent changes, so the object stays where it was snapped.
                GameObject gobj = ShareMethods.GetWallGObj(dto);//墙壁 
                if (doorOrWin != null && gobj != null)
                {
                    doorOrWin.transform.parent = gobj.transform;
                }
                break;
            }
        }

        if (!ishave)
        {
            // Unity carries out Destroy at the end of the frame, so the object still exists when
            // false is returned.
            Destroy(doorOrWin.gameObject);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinLoadingBoxWall end");
        return ishave;
    }

    /// <summary>
    /// Places a newly added door or window: snaps it to the first wall within 120 plan units,
    /// builds the matching DTO in that wall's list and adds a FurnitureInfo3D that ties the
    /// GameObject to the DTO through its GUID. With no wall in reach the object is destroyed and
    /// false is returned.
    /// </summary>
    public bool CheckDoorOrWinAdsorptionWall(GameObject doorOrWin,bool isDoor, Products proDto)//添加门窗检查
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall start ");
        // Strict threshold: a wall exactly 120 away is rejected, unlike the inclusive range in
        // CheckDoorOrWinLoadingBoxWall.
        float minDistance = 120f;

        bool ishave = false;

        foreach(RoomWallDto dto in ShareMethods.currentProgramData.WallList)
        {
            if (dto.DeleteStatus == 1)
                continue;
            RoomPointDto start = null;
            RoomPointDto end = null;

            ShareMethods.GetWallBeginAndEndPoint(dto, out start, out end);

            Vector2 start2D = new Vector2((float)start.x, (float)start.y);
            Vector2 end2D = new Vector2((float)end.x, (float)end.y);

            // Local position here must be in the same house space as the wall endpoints, which
            // holds while the object is not yet under a wall.
            Vector2 doorvec2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);

            bool isOnSegment = false;

            Vector2 crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, doorvec2, out isOnSegment);
            float doorvec2_cross_distance = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(crosspoint, doorvec2);

            if (doorvec2_cross_distance < minDistance)
            {
                doorOrWin.transform.localPosition = new Vector3(crosspoint.x, crosspoint.y, doorOrWin.transform.localPosition.z);
                float ang = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start2D, end2D) + 180;
                // Rotation is around Z only, as in the flat plan; the 180 degree term makes the
                // object face away from the wall's direction.
                doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, ang));
                ishave = true;

                GameObject gobj = ShareMethods.GetWallGObj(dto);

                if (isDoor)
                {
                    // The DTO GUID is the GameObject's name; RefreshWindowAndDoorLocation later
                    // finds the list entry by checking that the object name contains this GUID.
                    RoomWallDoorDto currMyDoorData = new RoomWallDoorDto();

                    currMyDoorData.isMiniVersion = proDto.isMiniVersion;
                    currMyDoorData.gUID = doorOrWin.name;
                    currMyDoorData.DeleteStatus = 0;
                    currMyDoorData.marginFloor = 0;
                    // distanceFromStart runs from the wall's start point to the snapped foot
                    // point: a door snapped at (150, 0) on a wall from (0, 0) to (400, 0) stores
                    // 150.
                    currMyDoorData.distanceFromStart = Vector2.Distance(start2D, crosspoint);
                    currMyDoorData.wallGUID = dto.gUID;
                    // realSize and originalSize are length_weight_height strings; later code
                    // splits them on '_' and reads index 0 as length and 1 as width. ModelList
                    // must hold at least one model.
                    currMyDoorData.realSize = proDto.ModelList[0].ProductLength + "_"+ proDto.ModelList[0].ProductWeight + "_"+ proDto.ModelList[0].ProductHeight;
                    currMyDoorData.doorProductID = proDto.ID;
                    // "00" is the unmirrored state in the scale-sign encoding SplitGroup writes.
                    currMyDoorData.FlipStatus = "00";
                    currMyDoorData.originalSize = proDto.ModelList[0].Length + "_"+proDto.ModelList[0].Weight + "_"+ proDto.ModelList[0].Height;

                    dto.WallDoorList.Add(currMyDoorData);
                    FurnitureInfo3D doors = doorOrWin.AddComponent<FurnitureInfo3D>();
                    doors.myProGUID = currMyDoorData.gUID;
                    doors.myProSort = proDto.proSort;
                    // myType 1 marks a door; windows get 2 below, and the hole lookups in the int
                    // overload expect 3.
                    doors.myType = 1;
                }
                else
                {
                    RoomWallWindowDto currMyWallWindowData = new RoomWallWindowDto();
                    currMyWallWindowData.isMiniVersion = proDto.isMiniVersion;
                    currMyWallWindowData.gUID = doorOrWin.name;
                    currMyWallWindowData.DeleteStatus = 0;
                    currMyWallWindowData.marginFloor = 0;
                    // Only the defaultChuangID sort gets a floor margin of 120; every other window
                    // sort stays at 0.
                    if (proDto.proSort == ProduceSortList.defaultChuangID)
                        currMyWallWindowData.marginFloor = 120;
                    else
                        currMyWallWindowData.marginFloor = 0;
                    currMyWallWindowData.distanceFromStart = Vector2.Distance(start2D, crosspoint);
                    currMyWallWindowData.wallGUID = dto.gUID;
                    currMyWallWindowData.realSize = proDto.ModelList[0].ProductLength + "_" + proDto.ModelList[0].ProductWeight + "_" + proDto.ModelList[0].ProductHeight;
                    currMyWallWindowData.doorProductID = proDto.ID;
                    currMyWallWindowData.FlipStatus = "00";
                    currMyWallWindowData.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;

                    dto.WallWindowList.Add(currMyWallWindowData);
                    FurnitureInfo3D xNt = doorOrWin.AddComponent<FurnitureInfo3D>();
                    xNt.myProGUID = currMyWallWindowData.gUID;
                    xNt.myProSort = proDto.proSort;
                    xNt.myType = 2;
                }

                doorOrWin.transform.parent = gobj.transform;
                break;
            }
        }

        // No wall in reach: the object is discarded and no DTO was created.
        if (!ishave) Destroy(doorOrWin.gameObject);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall end ");
        return ishave;
    }




    /// <summary>
    /// Re-snaps an existing door, window or hole to the nearest wall after it was moved. By the
    /// code, isDoor 0 pairs with myType 1 and is passed on in the door slot, 1 pairs with myType 2
    /// as the window and 2 pairs with myType 3 as the hole; the size lookup only runs when isDoor
    /// and myType agree, otherwise length and width stay 0.
    /// </summary>
    public void CheckDoorOrWinAdsorptionWall(GameObject doorOrWin, int isDoor)//goalType 0 窗户 1 门 2 洞
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall start ");

        // -1 marks that no wall has been measured yet, so the first usable wall always becomes the
        // current minimum.
        float minDistance =  -1;
        RoomWallDto minWall = null;

        foreach (RoomWallDto dto in ShareMethods.currentProgramData.WallList)
        {
            if (dto == null || dto.DeleteStatus == 1)
                continue;
            RoomPointDto start = null;
            RoomPointDto end = null;

            ShareMethods.GetWallBeginAndEndPoint(dto, out start, out end);

            // Walls whose endpoints cannot be resolved are skipped; with no usable wall at all
            // minWall stays null and only the refreshes at the end run.
            if (start == null || end == null)
                continue;

            Vector2 start2D = new Vector2((float)start.x, (float)start.y);
            Vector2 end2D = new Vector2((float)end.x, (float)end.y);

            Vector2 doorvec2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);

            bool isOnSegment = false;

            Vector2 crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, doorvec2, out isOnSegment);
            float doorvec2_cross_distance = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(crosspoint, doorvec2);

            // Strict less-than keeps the earlier wall in WallList order on a tie.
            if (minDistance == -1 || doorvec2_cross_distance < minDistance)
            {
                minWall = dto;
                minDistance = doorvec2_cross_distance;
            }
        }

        if (minWall != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall 1 ");
            RoomPointDto start = null;
            RoomPointDto end = null;

            // The projection is worked out again for the winning wall, since the loop kept only
            // the wall and its distance, not its foot point.
            ShareMethods.GetWallBeginAndEndPoint(minWall, out start, out end);

            Vector2 start2D = new Vector2((float)start.x, (float)start.y);
            Vector2 end2D = new Vector2((float)end.x, (float)end.y);

            Vector2 doorvec2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);

            bool isOnSegment = false;

            Vector2 crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, doorvec2, out isOnSegment);

            FurnitureInfo3D xntInfo = doorOrWin.GetComponent<FurnitureInfo3D>();
            float isdoor_Length = 0;
            float isdoor_Width = 0;

            // Door sizes come from the door DTO; the branches below do the same for windows and
            // holes.
            if (isDoor == 0 && xntInfo.myType == 1)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall 2 ");
                RoomWallDoorDto dto = ShareMethods.searchDoorFromData(xntInfo.myProGUID);
                if (dto != null)
                {
                    // realSize is length_width_height and only the first two parts are read. With
                    // no DTO found both sizes stay 0, and the end clamp below then works with a
                    // margin of 0.
                    string[] dtoSize = dto.realSize.Split('_');
                    isdoor_Length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(dtoSize[0]);
                    isdoor_Width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(dtoSize[1]);
                }
            }
            else if (isDoor == 1 && xntInfo.myType == 2)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall 3 ");
                RoomWallWindowDto dto = ShareMethods.searchWindowFromData(xntInfo.myProGUID);
                if (dto != null)
                {
                    string[] dtoSize = dto.realSize.Split('_');
                    isdoor_Length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(dtoSize[0]);
                    isdoor_Width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(dtoSize[1]);
                }
            }
            else if (isDoor == 2 && xntInfo.myType == 3)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall 4 ");
                RoomWallHoleDto dto = ShareMethods.searchHoleFromData(xntInfo.myProGUID);
                if (dto != null)
                {
                    string[] dtoSize = dto.realSize.Split('_');
                    isdoor_Length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(dtoSize[0]);
                    isdoor_Width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(dtoSize[1]);
                }
            }

            // The object moves to the foot point first; the collider bounds tested below are read
            // after this move.
            doorOrWin.transform.localPosition = new Vector3(crosspoint.x, crosspoint.y, doorOrWin.transform.localPosition.z);
            float ang = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start2D, end2D);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall 5 ");
            FurnitureInfo3D fi = doorOrWin.GetComponent<FurnitureInfo3D>();
            // For the defultYangTai sort, the room holding this wall is looked up; the last room
            // in RoomList whose WallGUIDList contains the wall GUID wins.
            if (fi != null && fi.myProSort == ProduceSortList.defultYangTai)
            {
                RoomDto roomData = null;
                foreach (RoomDto rdto in ShareMethods.currentProgramData.RoomList)
                {
                    if (rdto.WallGUIDList.Contains(minWall.gUID))
                    {
                        roomData = rdto;
                    }
                }
                if (roomData != null)
                {
                    DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(minWall, roomData));
                }
            }
          
            bool starOnSegmentMax = false;
            bool endOnSegmentMax = false;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall 6 ");
            // Collider bounds are in world space; taking them into houseParent's local space and
            // dropping z puts them in the same space as the wall endpoints.
            Vector2 maxPosition = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWin.GetComponent<BoxCollider>().bounds.max);
            Vector2 minPosition = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWin.GetComponent<BoxCollider>().bounds.min);
            DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, maxPosition, out starOnSegmentMax);
            DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, minPosition, out endOnSegmentMax);
            // If the center or either collider corner projects beyond the wall's ends the object
            // would overhang, so its center is pulled back to half its length from the nearer
            // endpoint.
            if (!isOnSegment || !starOnSegmentMax || !endOnSegmentMax)
            {
                // When the end point is nearer to the foot point, the margin is measured from end
                // toward start; otherwise from start toward end.
                if (Vector2.Distance(crosspoint, start2D) > Vector2.Distance(crosspoint, end2D))
                {
                    // realSize length is divided by 10 and then halved: a length of 900 puts the
                    // center 45 from the end point.
                    crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(end2D, start2D, isdoor_Length / 10f / 2f); //开始另一端计算
                }
                else
                {
                    crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(start2D, end2D, isdoor_Length / 10f / 2f); //从开始计算
                }
            }
            doorOrWin.transform.localPosition = new Vector3(crosspoint.x, crosspoint.y, doorOrWin.transform.localPosition.z);

            // Wall object whose transform becomes the parent in both modes.
            GameObject gobj = ShareMethods.GetWallGObj(minWall);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall 7 ");
            // In 3D only the 2D parent changes and the method returns here, so the wall DTO lists,
            // wall meshes, marking lines and door size labels at the end are not refreshed on this
            // path.
            if (ShareMethods.is3D)
            {
                doorOrWin.transform.parent = gobj.transform;
                return;
            }
            else
            {
                // Each kind goes into its own argument slot of RefreshWindowAndDoorLocation. It
                // runs before reparenting, while the object's local position is still in the same
                // space as the wall endpoints it measures distanceFromStart against.
                if (isDoor == 0)
                {//门
                    RefreshWindowAndDoorLocation(gobj, null, doorOrWin, null);
                }
                else if (isDoor == 1)
                {
                    RefreshWindowAndDoorLocation(gobj, doorOrWin, null, null);
                }
                else if (isDoor == 2)
                {
                    RefreshWindowAndDoorLocation(gobj, null, null, doorOrWin);
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall 8 ");
                // The 180 degree facing is applied only now; ang itself stays the raw wall angle
                // and is reused for the 3D yaw.
                doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, ang + 180));

                // From here on localPosition is relative to the wall object, so the
                // ProviderVersion 2 offset below moves along the wall object's own local Y.
                doorOrWin.transform.parent = gobj.transform;

                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    // Half the width, realSize over 10 and then halved: a width of 240 adds 12
                    // along the wall's local Y.
                    doorOrWin.transform.localPosition = new Vector3(doorOrWin.transform.localPosition.x,
                        doorOrWin.transform.localPosition.y + (isdoor_Width / 10f / 2f), doorOrWin.transform.localPosition.z);
                }

                // The 3D twin is found through the 2D name, and the 3D wall as the first entry of
                // CHouse3D.all3DWallParent whose name contains the wall GUID.
                GameObject doorOrWin3D = ShareMethods.GetWinAndDoor3DGObj(doorOrWin.name);
                GameObject wallobj = null;
                foreach (GameObject _wall in CHouse3D.all3DWallParent)
                {
                    if (_wall.name.Contains(minWall.gUID))
                    {
                        wallobj = _wall;
                        break;
                    }
                }
				// Without the 3D twin or the 3D wall the 2D changes above stand and only the final
				// refreshes run.
				if (doorOrWin3D != null && wallobj != null) 
				{
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        // ProviderVersion 2 reparents first and then writes the local position
                        // from the plan foot point over exceptNum, plan x to 3D x and plan y to 3D
                        // z, keeping the current height. Doors and holes (myType 1 or 3) and
                        // windows (myType 2) are placed alike.
                        doorOrWin3D.transform.parent = wallobj.transform;
                        if (xntInfo.myType == 1 || xntInfo.myType == 3)
                        {
                            doorOrWin3D.transform.localPosition = new Vector3(crosspoint.x / ShareMethods.exceptNum, doorOrWin3D.transform.localPosition.y, crosspoint.y / ShareMethods.exceptNum);
                        }
                        else if (xntInfo.myType == 2)
                        {
                            doorOrWin3D.transform.localPosition = new Vector3(crosspoint.x / ShareMethods.exceptNum, doorOrWin3D.transform.localPosition.y, crosspoint.y / ShareMethods.exceptNum);
                        }
                    }
                    else
                    {
                        // Here the local position is written before reparenting; since Unity keeps
                        // the world pose on a parent change, the value is taken in the previous
                        // parent's space and then re-expressed under the wall.
                        doorOrWin3D.transform.localPosition = new Vector3(doorOrWin.transform.localPosition.x / ShareMethods.exceptNum, doorOrWin3D.transform.localPosition.y, doorOrWin.transform.localPosition.y / ShareMethods.exceptNum);
                        doorOrWin3D.transform.parent = wallobj.transform;
                    }
					// 3D yaw is the negated plan angle: the plan rotates counter-clockwise around
					// Z in x/y, and with plan y mapped to 3D z the same turn runs the other way
					// around Unity's Y axis.
					doorOrWin3D.transform.localEulerAngles = new Vector3 (0, -ang, 0);

                    // In 3D the FurnitureInfo3D sits on the child returned by
                    // CHouse3D_Drag.getXNT; parentWall records on it which 3D wall now holds the
                    // object.
                    GameObject _xntObj = CHouse3D_Drag.getXNT(doorOrWin3D);
                    if (_xntObj != null)
                    {
                        FurnitureInfo3D _fi = _xntObj.GetComponent<FurnitureInfo3D>();
                        _fi.parentWall = wallobj;
                    }

                    // For doors and holes in ProviderVersion 2 the object is pushed back by half
                    // its width.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        if (xntInfo.myType == 1 || xntInfo.myType == 3)
                        {
                            // Width over 1000 and halved is in 3D units: a width of 240 moves the
                            // object 0.12 along its own backward direction.
                            float impre = (float)isdoor_Width / 1000 / 2;
                            doorOrWin3D.transform.position += doorOrWin3D.transform.TransformDirection(Vector3.forward * -impre);
                        }
                    }

                    // This balcony offset applies only outside ProviderVersion 2 and is added
                    // after the placement above.
                    if (fi.myProSort == ProduceSortList.defultYangTai)//要阳台下沉6cm
                    {
                        if (ShareMethods.currentProgramData.ProviderVersion != 2)
                        {
                            doorOrWin3D.transform.position += doorOrWin3D.transform.TransformDirection(Vector3.forward * 0.06f);
                        }
                    }
                }
            }
        }
        // These refreshes run on every 2D path, including when no wall was found at all.
        drawRoomScript.ReloadWallMarkingLine();
        DrawLineTo2D.current.refreshDoorWallSize(Vector2.zero);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall end ");
    }

    /// <summary>
    /// Moves the DTO of one window, door or hole onto the wall whose GameObject name is its GUID
    /// and calls CHouse3D.CreateWinAndDoorWallMesh for both walls. Only the first non-null object,
    /// in the order window, door, hole, is handled, and the door branch also needs myType 1. The
    /// object's local position must still be in house space, as the wall endpoints are, when this
    /// runs.
    /// </summary>
    public void RefreshWindowAndDoorLocation(GameObject _currentWallObj, GameObject _winObj, GameObject _doorObj,GameObject _holeObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshWindowAndDoorLocation start ");
        if (_winObj != null && _winObj.GetComponent<FurnitureInfo3D>() != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshWindowAndDoorLocation 1 ");
            FurnitureInfo3D cFur3DInfo = _winObj.GetComponent<FurnitureInfo3D>();

            RoomWallWindowDto oldMyWinDto = cFur3DInfo.GetMyWinDto();

            if (oldMyWinDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshWindowAndDoorLocation 2 ");
                // Any missing wall or endpoint ends the method early without touching the wall
                // lists or meshes.
                RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(oldMyWinDto.wallGUID);

                if (oldWallData == null)
                {
                    return;
                }
                // The wall GameObject's name is used as the wall GUID, which GetWallDataByGUID on
                // the next line relies on.
                oldMyWinDto.wallGUID = _currentWallObj.name;

                RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);

                if (newWallData == null)
                {
                    return;
                }
                RoomPointDto start = null;
                RoomPointDto end = null;

                ShareMethods.GetWallBeginAndEndPoint(newWallData, out start, out end);

                if (start == null || end == null)
                    return;

                // distanceFromStart becomes the straight-line distance from the new wall's start
                // point to the object center.
                oldMyWinDto.distanceFromStart = Vector2.Distance(new Vector2((float)start.x, (float)start.y),
                   new Vector2(_winObj.transform.localPosition.x, _winObj.transform.localPosition.y));


                RoomWallWindowDto newMyWinDto = null;

                // Only a real change of wall moves the DTO between lists; on the same wall the
                // list is left alone and the mesh rebuild below runs twice for that wall.
                if (oldWallData.gUID != newWallData.gUID)
                {
                    //remove from oldData
                    if (oldWallData.WallWindowList != null)
                    {
                        foreach (RoomWallWindowDto windowDto in oldWallData.WallWindowList)
                        {
                            if (windowDto == null)
                            {
                                continue;
                            }

                            // The list entry is matched by the object name containing the DTO
                            // GUID, not by equality.
                            if (_winObj.name.Contains(windowDto.gUID))
                            {
                                newMyWinDto = windowDto;

                                // Removing from a List inside foreach works only because the loop
                                // breaks at once; going on would make the enumerator throw.
                                oldWallData.WallWindowList.Remove(windowDto);
                                break;
                            }
                        }
                    }


                    newWallData.WallWindowList.Add(newMyWinDto);
                }

                if (oldWallData != null)
                {
                    // Both walls are rebuilt so the opening leaves the old wall and appears in the
                    // new one.
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
                }

                if (newWallData != null)
                {
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
                }
            }
        }
        else if (_doorObj != null && _doorObj.GetComponent<FurnitureInfo3D>() != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshWindowAndDoorLocation 3 ");
            FurnitureInfo3D cFur3DInfo = _doorObj.GetComponent<FurnitureInfo3D>();

            // Only objects marked as doors (myType 1) are handled; any other type in the door slot
            // leaves everything unchanged.
            if (cFur3DInfo.myType == 1) {

                RoomWallDoorDto oldMyDoorDto = cFur3DInfo.GetMyDoorDto();

                if (oldMyDoorDto != null)
                {
                    RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(oldMyDoorDto.wallGUID);

                    if (oldWallData == null)
                    {
                        return;
                    }
                    oldMyDoorDto.wallGUID = _currentWallObj.name;

                    RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);

                    if (newWallData == null)
                    {
                        return;
                    }
                    RoomPointDto start = null;
                    RoomPointDto end = null;

                    ShareMethods.GetWallBeginAndEndPoint(newWallData, out start, out end);

                    if (start == null || end == null)
                        return;

                    oldMyDoorDto.distanceFromStart = Vector2.Distance(new Vector2((float)start.x, (float)start.y),
                       new Vector2(_doorObj.transform.localPosition.x, _doorObj.transform.localPosition.y));


                    RoomWallDoorDto newMyDoorDto = null;

                    if (oldWallData.gUID != newWallData.gUID)
                    {
                        //remove from oldData
                        if (oldWallData.WallDoorList != null)
                        {
                            foreach (RoomWallDoorDto doorDto in oldWallData.WallDoorList)
                            {
                                if (doorDto == null)
                                {
                                    continue;
                                }

                                if (_doorObj.name.Contains(doorDto.gUID))
                                {
                                    newMyDoorDto = doorDto;

                                    oldWallData.WallDoorList.Remove(doorDto);
                                    break;
                                }
                            }
                        }
                        newWallData.WallDoorList.Add(newMyDoorDto);
                    }

                    if (oldWallData != null)
                    {
                        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
                    }

                    if (newWallData != null)
                    {
                        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
                    }
                }
            }
        }
        else if (_holeObj != null && _holeObj.GetComponent<FurnitureInfo3D>() != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshWindowAndDoorLocation 4 ");
            // Hole branch: same steps as the window branch, working on WallHoleList.
            FurnitureInfo3D cFur3DInfo = _holeObj.GetComponent<FurnitureInfo3D>();

            RoomWallHoleDto oldMyHoleDto = cFur3DInfo.GetMyHoleDto();

            if (oldMyHoleDto != null)
            {
                // As with windows, a missing old wall ends the method before anything changes.
                RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(oldMyHoleDto.wallGUID);

                if (oldWallData == null)
                {
                    return;
                }
                oldMyHoleDto.wallGUID = _currentWallObj.name;

                RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);

                if (newWallData == null)
                {
                    return;
                }
                RoomPointDto start = null;
                RoomPointDto end = null;

                ShareMethods.GetWallBeginAndEndPoint(newWallData, out start, out end);

                if (start == null || end == null)
                    return;

                oldMyHoleDto.distanceFromStart = Vector2.Distance(new Vector2((float)start.x, (float)start.y),
                   new Vector2(_holeObj.transform.localPosition.x, _holeObj.transform.localPosition.y));


                RoomWallHoleDto newMyHoleDto = null;

                if (oldWallData.gUID != newWallData.gUID)
                {
                    //remove from oldData
                    if (oldWallData.WallHoleList != null)
                    {
                        foreach (RoomWallHoleDto holeDto in oldWallData.WallHoleList)
                        {
                            if (holeDto == null)
                            {
                                continue;
                            }

                            if (_holeObj.name.Contains(holeDto.gUID))
                            {
                                newMyHoleDto = holeDto;

                                oldWallData.WallHoleList.Remove(holeDto);
                                break;
                            }
                        }
                    }


                    newWallData.WallHoleList.Add(newMyHoleDto);
                }

                if (oldWallData != null)
                {
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
                }

                if (newWallData != null)
                {
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshWindowAndDoorLocation end ");
    }

    /// <summary>
    /// Finishes a drag of a door, window or hole whose DTO is passed in: finds the nearest
    /// non-deleted wall, snaps the object to it, keeps it inside the wall's ends and, in 2D, hands
    /// the DTO to new_RefreshWindowAndDoorLocation. The first non-null DTO in the order door,
    /// window, hole supplies the length; only the first part of its realSize is read.
    /// </summary>
    public void new_MoveWinAndDoorEnd(GameObject _2dObj, RoomWallDoorDto cDoor, RoomWallWindowDto cWin, RoomWallHoleDto cHole)
    {
        ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd begin");
        // A null object ends the method before the marking line reload.
        if (_2dObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd _2dObj != null");
        GameObject doorOrWin = _2dObj;
        float minDistance = -1;
        RoomWallDto minWall = null;

        // Same nearest-wall search as the int overload of CheckDoorOrWinAdsorptionWall: -1 means
        // unset and a tie keeps the earlier wall.
        foreach (RoomWallDto dto in ShareMethods.currentProgramData.WallList)
        {
            if (dto.DeleteStatus == 1)
                continue;
            RoomPointDto start = null;
            RoomPointDto end = null;

            ShareMethods.GetWallBeginAndEndPoint(dto, out start, out end);

            Vector2 start2D = new Vector2((float)start.x, (float)start.y);
            Vector2 end2D = new Vector2((float)end.x, (float)end.y);

            Vector2 doorvec2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);

            bool isOnSegment = false;

            Vector2 crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, doorvec2, out isOnSegment);
            float doorvec2_cross_distance = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(crosspoint, doorvec2);

            if (minDistance == -1 || doorvec2_cross_distance < minDistance)
            {
                minWall = dto;
                minDistance = doorvec2_cross_distance;
            }
        }

        if (minWall != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd _minWall != null");
            RoomPointDto start = null;
            RoomPointDto end = null;

            ShareMethods.GetWallBeginAndEndPoint(minWall, out start, out end);

            Vector2 start2D = new Vector2((float)start.x, (float)start.y);
            Vector2 end2D = new Vector2((float)end.x, (float)end.y);

            Vector2 doorvec2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);

            bool isOnSegment = false;

            Vector2 crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, doorvec2, out isOnSegment);

            float isdoor_Length = 0;

            if (cDoor != null)
            {
                // Only length matters here, for the end clamp; the width offset of the int
                // overload is not applied in this method.
                string[] dtoSize = cDoor.realSize.Split('_');
                isdoor_Length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(dtoSize[0]);
            }
            else if (cWin != null)
            {
                string[] dtoSize = cWin.realSize.Split('_');
                isdoor_Length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(dtoSize[0]);
            }
            else if (cHole != null)
            {
                string[] dtoSize = cHole.realSize.Split('_');
                isdoor_Length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(dtoSize[0]);
            }

            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd set doorOrWin.transform.localPosition");
            // The object moves to the foot point before the rotation and the bounds test.
            doorOrWin.transform.localPosition = new Vector3(crosspoint.x, crosspoint.y, doorOrWin.transform.localPosition.z);
            float ang = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start2D, end2D) + 180;
            // Here the 180 degree facing is set before the bounds test, so the collider corners
            // are read with the final orientation.
            doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, ang));
            bool starOnSegmentMax = false;
            bool endOnSegmentMax = false;
            Vector2 maxPosition = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWin.GetComponent<BoxCollider>().bounds.max);
            Vector2 minPosition = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWin.GetComponent<BoxCollider>().bounds.min);
            DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, maxPosition, out starOnSegmentMax);
            DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, minPosition, out endOnSegmentMax);
            // Same overhang rule as the int overload: a realSize length of 600 places the center
            // 30 from the nearer wall end.
            if (!isOnSegment || !starOnSegmentMax || !endOnSegmentMax)
            {
                if (Vector2.Distance(crosspoint, start2D) > Vector2.Distance(crosspoint, end2D))
                {
                    crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(end2D, start2D, isdoor_Length / 10f / 2f); //开始另一端计算
                }
                else
                {
                    crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(start2D, end2D, isdoor_Length / 10f / 2f); //从开始计算
                }
            }
            doorOrWin.transform.localPosition = new Vector3(crosspoint.x, crosspoint.y, doorOrWin.transform.localPosition.z);
            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd set doorOrWin.transform.localPosition end");
            // Wall object that becomes the parent in both modes.
            GameObject gobj = ShareMethods.GetWallGObj(minWall);

            // In 3D only the parent changes and the method returns before ReloadWallMarkingLine.
            if (ShareMethods.is3D)
            {
                ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd ShareMethods.is3D");
                doorOrWin.transform.parent = gobj.transform;
                return;
            }
            else
            {
                // Called before reparenting so the object's local position is still in house space
                // when distanceFromStart is recomputed.
                new_RefreshWindowAndDoorLocation(gobj, cDoor, cWin, cHole);
                ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd new_RefreshWindowAndDoorLocation end");
                doorOrWin.transform.parent = gobj.transform;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd end");
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
    }

    /// <summary>
    /// Moves one window, door or hole DTO, taken in that order, to the wall named by
    /// _currentWallObj and rebuilds both walls' meshes. Unlike RefreshWindowAndDoorLocation it
    /// receives the DTO itself and finds the 2D object through GetWinAndDoor2DGObj by GUID.
    /// </summary>
    public void new_RefreshWindowAndDoorLocation(GameObject _currentWallObj, RoomWallDoorDto cDoor, RoomWallWindowDto cWin, RoomWallHoleDto cHole)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("new_RefreshWindowAndDoorLocation start ");
        if (cWin != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("new_RefreshWindowAndDoorLocation 1 ");
            // The 2D object supplies the position for distanceFromStart, so it must exist and
            // still be in house space.
            GameObject cFur3D = ShareMethods.GetWinAndDoor2DGObj(cWin.gUID);
            RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(cWin.wallGUID);
            cWin.wallGUID = _currentWallObj.name;

            RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);

            RoomPointDto start = null;
            RoomPointDto end = null;

            ShareMethods.GetWallBeginAndEndPoint(newWallData, out start, out end);

            cWin.distanceFromStart = Vector2.Distance(new Vector2((float)start.x, (float)start.y),
                new Vector2(cFur3D.transform.localPosition.x, cFur3D.transform.localPosition.y));


            RoomWallWindowDto newMyWinDto = null;

            // On an unchanged wall the DTO stays in its list and the same wall mesh is rebuilt
            // twice.
            if (oldWallData.gUID != newWallData.gUID)
            {
                //remove from oldData
                if (oldWallData.WallWindowList != null)
                {
                    foreach (RoomWallWindowDto windowDto in oldWallData.WallWindowList)
                    {
                        if (cFur3D.name.Contains(windowDto.gUID))
                        {
                            newMyWinDto = windowDto;

                            oldWallData.WallWindowList.Remove(windowDto);
                            break;
                        }
                    }
                }


                newWallData.WallWindowList.Add(newMyWinDto);
            }

            if (oldWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
            }

            if (newWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
            }
        }
        else if (cDoor != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("new_RefreshWindowAndDoorLocation 2 ");
            // Door branch: same steps as the window branch, working on WallDoorList.
            GameObject cFur3D = ShareMethods.GetWinAndDoor2DGObj(cDoor.gUID);
            RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(cDoor.wallGUID);
            cDoor.wallGUID = _currentWallObj.name;

            RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);

            RoomPointDto start = null;
            RoomPointDto end = null;

            ShareMethods.GetWallBeginAndEndPoint(newWallData, out start, out end);

            cDoor.distanceFromStart = Vector2.Distance(new Vector2((float)start.x, (float)start.y),
                new Vector2(cFur3D.transform.localPosition.x, cFur3D.transform.localPosition.y));


            RoomWallDoorDto newMyDoorDto = null;

            if (oldWallData.gUID != newWallData.gUID)
            {
                //remove from oldData
                if (oldWallData.WallDoorList != null)
                {
                    foreach (RoomWallDoorDto doorDto in oldWallData.WallDoorList)
                    {
                        if (cFur3D.name.Contains(doorDto.gUID))
                        {
                            newMyDoorDto = doorDto;

                            oldWallData.WallDoorList.Remove(doorDto);
                            break;
                        }
                    }
                }


                newWallData.WallDoorList.Add(newMyDoorDto);
            }

            if (oldWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
            }

            if (newWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
            }
        }
        else if (cHole != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("new_RefreshWindowAndDoorLocation 3 ");
            // Hole branch: same steps, working on WallHoleList.
            GameObject cFur3D = ShareMethods.GetWinAndDoor2DGObj(cHole.gUID);
            RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(cHole.wallGUID);
            cHole.wallGUID = _currentWallObj.name;

            RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);

            RoomPointDto start = null;
            RoomPointDto end = null;

            ShareMethods.GetWallBeginAndEndPoint(newWallData, out start, out end);

            cHole.distanceFromStart = Vector2.Distance(new Vector2((float)start.x, (float)start.y),
                new Vector2(cFur3D.transform.localPosition.x, cFur3D.transform.localPosition.y));


            RoomWallHoleDto newMyHoleDto = null;

            if (oldWallData.gUID != newWallData.gUID)
            {
                //remove from oldData
                if (oldWallData.WallHoleList != null)
                {
                    foreach (RoomWallHoleDto holeDto in oldWallData.WallHoleList)
                    {
                        if (cFur3D.name.Contains(holeDto.gUID))
                        {
                            newMyHoleDto = holeDto;

                            oldWallData.WallHoleList.Remove(holeDto);
                            break;
                        }
                    }
                }


                newWallData.WallHoleList.Add(newMyHoleDto);
            }

            if (oldWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
            }

            if (newWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("new_RefreshWindowAndDoorLocation end ");
    }

	/// <summary>
	/// Creates a scaled placeholder box in 3D where a product is being loaded, returns it through
	/// box and records it in gaLoadBox2DList. vec2 is a plan position; dividing by exceptNum gives
	/// 3D x and z. Door-like sorts use the ga2DBox prefab turned to the wall of ga2D's parent;
	/// every other sort uses gaLoadingBox.
	/// </summary>
	public void fnStartLoadBoxIn3D(Products productParms2dTo3d, Vector2 vec2, GameObject ga2D,out GameObject box,string boxName,float marginFloor) 
	{
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnStartLoadBoxIn3D start productParms2dTo3d ");

		box = null;

        FurnitureData cFurData = new FurnitureData();

        // furLocation keeps plan x as 3D x and plan y as 3D z.
        cFurData.furLocation = new Vector2(vec2.x / ShareMethods.exceptNum, vec2.y / ShareMethods.exceptNum);
      
        // For the defaultShiPinID sort the height comes from whatever lies below: a ray cast
        // straight down from 2.0 world units sets marginFloor to the hit height times exceptNum,
        // or 0 when nothing is hit. Other sorts use the caller's marginFloor.
        if (productParms2dTo3d.proSort == ProduceSortList.defaultShiPinID) {
			Vector3 rayOri = new Vector3 (cFurData.furLocation.x, 2.0f, cFurData.furLocation.y);
			Ray ray = new Ray (rayOri, Vector3.down);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				cFurData.marginFloor = hit.point.y * ShareMethods.exceptNum;
			} else {
				cFurData.marginFloor = 0;
			}
		} else {
            cFurData.marginFloor = marginFloor;
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnStartLoadBoxIn3D  1 ");
        if (productParms2dTo3d.proSort == ProduceSortList.defaultMenID ||
			productParms2dTo3d.proSort == ProduceSortList.defaultChuangID || productParms2dTo3d.proSort == ProduceSortList.defaultLuoDiChuangID || productParms2dTo3d.proSort == ProduceSortList.defaultWallHole ||
            productParms2dTo3d.proSort == ProduceSortList.defultYangTai)
		{
			//门窗类
			if (ga2DBox) {

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnStartLoadBoxIn3D 2 ");

                // Model sizes over 1000 become the box scale; a model Length of 1800 gives an x
                // scale of 1.8.
                float _length = (float)productParms2dTo3d.ModelList[0].Length / 1000;
                float _weight = (float)productParms2dTo3d.ModelList[0].Weight / 1000;
                float _height = (float)productParms2dTo3d.ModelList[0].Height / 1000;

                Vector3 new_scales_row = new Vector3(_length, _weight, _height);

                Vector3 new_loction = new Vector3(cFurData.furLocation.x, cFurData.marginFloor / ShareMethods.exceptNum, cFurData.furLocation.y);//要调整高度
				
                GameObject one_row=Instantiate(ga2DBox,new_loction,ga2DBox.transform.rotation);

                one_row.transform.localScale = new_scales_row;

                Vector3 evle = ga2DBox.transform.localEulerAngles;

                // The box is turned by the negated angle of the wall named by ga2D's parent, so
                // ga2D must already be parented to its wall object.
                one_row.transform.Rotate(evle.x, -ShareMethods.GetWallAngle(null, ga2D.transform.parent.name), evle.z);

                // X is then forced to -90 while the Y and Z left by the turn are kept.
                one_row.transform.localEulerAngles = new Vector3(-90 ,one_row.transform.localEulerAngles.y, one_row.transform.localEulerAngles.z);
                
				// defaultMenID, defaultLuoDiChuangID and defaultWallHole boxes are dropped to
				// world y 0; defaultChuangID and defultYangTai keep the marginFloor height.
				if (productParms2dTo3d.proSort == ProduceSortList.defaultMenID ||
                    productParms2dTo3d.proSort == ProduceSortList.defaultLuoDiChuangID || productParms2dTo3d.proSort == ProduceSortList.defaultWallHole)
				{
					one_row.transform.position = new Vector3 (one_row.transform.position.x, 0.0f, one_row.transform.position.z);
				}
					
                box = one_row;
            }
		}
		else
		{
			//家具类
			if (gaLoadingBox)
			{
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnStartLoadBoxIn3D 3 ");
                    // Without model data the box falls back to a 1 by 1 by 0.1 scale.
                    if (productParms2dTo3d.ModelList != null && productParms2dTo3d.ModelList.Count > 0)
                    {
                        float _length = (float)productParms2dTo3d.ModelList[0].Length/1000;
                        float _weight = (float)productParms2dTo3d.ModelList[0].Weight/1000;
                        float _height = (float)productParms2dTo3d.ModelList[0].Height/1000;

                        Vector3 new_scales_row = new Vector3(_length, _weight, _height);
                        Vector3 new_loction = new Vector3(cFurData.furLocation.x, cFurData.marginFloor / ShareMethods.exceptNum, cFurData.furLocation.y);//要调整高度

                        GameObject one_row = Instantiate(gaLoadingBox, new_loction, gaLoadingBox.transform.rotation);

                        one_row.transform.localScale = new_scales_row;

                        box = one_row;
                    }
                else
                    {
                        //new row
                        float _length = 1;
                        float _weight = 1;
                        float _height = 0.1f;

                        Vector3 new_scales_row = new Vector3(_length, _weight, _height);
                        Vector3 new_loction = new Vector3(cFurData.furLocation.x, cFurData.marginFloor / ShareMethods.exceptNum, cFurData.furLocation.y);//要调整高度

                        GameObject one_row = Instantiate(gaLoadingBox, new_loction, gaLoadingBox.transform.rotation);

                        one_row.transform.localScale = new_scales_row;

                        box = one_row;
                    }
            }
		}

        // A non-empty boxName names the box with a "_3D" suffix, so it shares a base name with its
        // 2D object.
        if (boxName != string.Empty)
        {
			box.name = boxName+"_3D";//make sure the name is consist
        }

        gaLoadBox2DList.Add(box);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnStartLoadBoxIn3D  end ");

	}

    /// <summary>
    /// check if furniture is adsorbent wall 
    /// </summary>
    /// <param name="proObj"></param>
    private void checkFurnitureIsAdsorbentWall(GameObject proObj, RoomProductDto cProductDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  start ");
        // Pulls a product against the walls of its room after a 2D move, leaving a gap of 5 plan
        // units, or pushes it back inside when it crosses a wall. The center is captured once
        // here, before any move, and every distance below is measured from it.
        Vector2 cEntityPos = new Vector2(proObj.transform.localPosition.x, proObj.transform.localPosition.y);

        // Without a BoxCollider nothing is snapped.
        if (proObj.GetComponent<BoxCollider>() != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  1 ");
            BoxCollider entityCollider = proObj.GetComponent<BoxCollider>();
            // Collider bounds are world space; they are taken into houseParent's local space to
            // match wall and room coordinates. Top-left is (min x, max y) and bottom-right is (max
            // x, min y).
            Vector2 bmin = drawRoomScript.houseParent.transform.InverseTransformPoint(entityCollider.bounds.min);
            Vector2 bmax = drawRoomScript.houseParent.transform.InverseTransformPoint(entityCollider.bounds.max);

            Vector2 topLeftPos = new Vector2(bmin.x, bmax.y);
            Vector2 bottomRightPos = new Vector2(bmax.x, bmin.y);

            // Because top-left shares min x and bottom-right shares min y, these are the box's
            // full size on x and on y.
            float entityLength = Mathf.Abs(bmax.x - topLeftPos.x);
            float entityWidth = Mathf.Abs(bmax.y - bottomRightPos.y);

            // The product keeps the room it already has; only when RoomDtoGuid is empty is a room
            // picked from the corners below.
            RoomDto referFinalRoomDto = null;

            if (cProductDto.RoomDtoGuid == null || cProductDto.RoomDtoGuid == string.Empty){
               
            }
            else{
                // get exist room data
                referFinalRoomDto = ShareMethods.GetRoomDtoDataByGUID(cProductDto.RoomDtoGuid);
            }

            // Each corner's room is looked up on its own; a null result means that corner is in no
            // room, and the pattern of inside corners chooses the branch further down.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  2 ");
            // get new room data
            string minCornerRoomGuid = ShareMethods.GetLoactionInRoomInside_lantavia(bmin);
            string maxCornerRoomGuid = ShareMethods.GetLoactionInRoomInside_lantavia(bmax);
            string topLeftRoomGuid = ShareMethods.GetLoactionInRoomInside_lantavia(topLeftPos);
            string bottomRightRoomGuid = ShareMethods.GetLoactionInRoomInside_lantavia(bottomRightPos);

            if (referFinalRoomDto == null)
            {
                // The first corner that lies in a room, in the order min, max, top-left,
                // bottom-right, supplies the room, and its GUID is written back into the product
                // DTO.
                if (minCornerRoomGuid != null || maxCornerRoomGuid != null || topLeftRoomGuid != null || bottomRightRoomGuid != null)
                {
                    // set room data
                    if (minCornerRoomGuid != null)
                    {
                        cProductDto.RoomDtoGuid = minCornerRoomGuid;
                        referFinalRoomDto = ShareMethods.GetRoomDtoDataByGUID(minCornerRoomGuid);
                    }
                    else if (maxCornerRoomGuid != null)
                    {
                        cProductDto.RoomDtoGuid = maxCornerRoomGuid;
                        referFinalRoomDto = ShareMethods.GetRoomDtoDataByGUID(maxCornerRoomGuid);
                    }
                    else if (topLeftRoomGuid != null)
                    {
                        cProductDto.RoomDtoGuid = topLeftRoomGuid;
                        referFinalRoomDto = ShareMethods.GetRoomDtoDataByGUID(topLeftRoomGuid);
                    }
                    else if (bottomRightRoomGuid != null)
                    {
                        cProductDto.RoomDtoGuid = bottomRightRoomGuid;
                        referFinalRoomDto = ShareMethods.GetRoomDtoDataByGUID(bottomRightRoomGuid);
                    }
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  3 ");
            // distanceX is the gap of 5 plan units kept between a snapped edge and the wall.
            float distanceX = 5;
            if (referFinalRoomDto != null)
            {
                // distanceMinX and distanceMinY hold the smallest center-to-wall distances along x
                // and y, taken only from walls whose perpendicular foot lies on the wall itself;
                // they stay 0 when no such wall exists.
                float distanceMinX = 0;
                float distanceMinY = 0;

                bool isSetMinX = true;
                bool isSetMinY = true;

                RoomWallDto minDistanceWallX = null;
                RoomWallDto minDistanceWallY = null;

                // Walls come only from the reference room's WallGUIDList; deleted or unresolvable
                // walls are skipped.
                foreach (string wallguid in referFinalRoomDto.WallGUIDList)
                {
                    RoomWallDto dto = ShareMethods.GetWallDataByGUID(wallguid);

                    if (dto == null || dto.DeleteStatus == 1)
                        continue;

                    RoomPointDto start = null;
                    RoomPointDto end = null;

                    ShareMethods.GetWallBeginAndEndPoint(dto, out start, out end);

                    if (start == null || end == null)
                        continue;

                    Vector2 start2D = new Vector2((float)start.x, (float)start.y);
                    Vector2 end2D = new Vector2((float)end.x, (float)end.y);
                    // Walls within 45 degrees of horizontal (absolute angle under 45, between 135
                    // and 225, or over 315) are measured on y, all others on x. A wall at 180
                    // counts as horizontal, one at 90 or -90 as vertical.
                    int angleValue = Mathf.Abs((int)ShareMethods.GetWallAngle(dto, null));
                    if (angleValue < 45 || (angleValue < (180+45) && angleValue > 135) || angleValue > (360-45))
                    {
                        bool isOnSegment = false;

                        Vector2 crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, cEntityPos, out isOnSegment);
                        // Only the y gap is taken for a near-horizontal wall, so a center at y 40
                        // over a foot point at y 0 gives 40 even if the wall slopes a little.
                        float doorvec2_cross_distanceX = Mathf.Abs(cEntityPos.y - crosspoint.y);//y轴的垂直距离
                        if (isOnSegment)
                        {
                            if (isSetMinY)
                            {
                                isSetMinY = false;
                                distanceMinY = doorvec2_cross_distanceX;
                                minDistanceWallY = dto;
                            }
                            else
                            {
                                if (doorvec2_cross_distanceX < distanceMinY)
                                {
                                    distanceMinY = doorvec2_cross_distanceX;
                                    minDistanceWallY = dto;
                                }
                            }
                        }
                    }
                    else
                    {
                        bool isOnSegment = false;

                        // Near-vertical walls are measured the same way on x.
                        Vector2 crosspoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start2D, end2D, cEntityPos, out isOnSegment);
                        float doorvec2_cross_distanceX = Mathf.Abs(cEntityPos.x - crosspoint.x);//x轴的垂直距离
                        if (isOnSegment)
                        {
                            if (isSetMinX)
                            {
                                isSetMinX = false;
                                distanceMinX = doorvec2_cross_distanceX;
                                minDistanceWallX = dto;
                            }
                            else
                            {
                                if (doorvec2_cross_distanceX < distanceMinX)
                                {
                                    distanceMinX = doorvec2_cross_distanceX;
                                    minDistanceWallX = dto;
                                }
                            }
                        }
                    }

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  4 ");
                }

                // All four corners in the reference room means the product is inside; each center
                // distance is reduced by half the size to get the edge-to-wall gap, and each gap
                // under productAdsorbentMaxDistance is snapped.
                if (bottomRightRoomGuid != null && topLeftRoomGuid != null && maxCornerRoomGuid != null && minCornerRoomGuid != null &&
                    minCornerRoomGuid == referFinalRoomDto.gUID && maxCornerRoomGuid == referFinalRoomDto.gUID && 
                    topLeftRoomGuid == referFinalRoomDto.gUID && bottomRightRoomGuid == referFinalRoomDto.gUID)
                {
                    // Example: a center 60 from a wall with entityLength 100 leaves a gap of 10;
                    // the move below is 10 - 5 = 5, ending that edge 5 from the wall.
                    distanceMinX -= entityLength / 2;
                    distanceMinY -= entityWidth / 2;

                    if (minDistanceWallX != null && Mathf.Abs(distanceMinX) < ShareMethods.productAdsorbentMaxDistance)
                    {

                        RoomPointDto start = null;
                        RoomPointDto end = null;

                        ShareMethods.GetWallBeginAndEndPoint(minDistanceWallX, out start, out end);

                        Vector2 start2D = new Vector2((float)start.x, (float)start.y);
                        Vector2 end2D = new Vector2((float)end.x, (float)end.y);

                        // The wall's side is found by shifting the top-left corner both ways by
                        // the gap and keeping the shift that lands nearer the wall line.
                        Vector2 _cEntityPos1 = new Vector2(topLeftPos.x + distanceMinX, topLeftPos.y);
                        Vector2 _cEntityPos2 = new Vector2(topLeftPos.x - distanceMinX, topLeftPos.y);

                        float Value1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(start2D, end2D, _cEntityPos1);
                        float Value2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(start2D, end2D, _cEntityPos2);

                        if (Value1 < Value2)
                        {
                            proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + distanceMinX - distanceX,
                                proObj.transform.localPosition.y, proObj.transform.localPosition.z);

                        }
                        else
                        {
                            proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - distanceMinX + distanceX,
                                proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                        }

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  5 ");
                    }

                    // The y snap works the same way with distanceMinY, using values measured
                    // before the x move.
                    if (minDistanceWallY != null && Mathf.Abs(distanceMinY) < ShareMethods.productAdsorbentMaxDistance)
                    {

                        RoomPointDto start = null;
                        RoomPointDto end = null;

                        ShareMethods.GetWallBeginAndEndPoint(minDistanceWallY, out start, out end);

                        Vector2 start2D = new Vector2((float)start.x, (float)start.y);
                        Vector2 end2D = new Vector2((float)end.x, (float)end.y);

                        Vector2 _cEntityPos1 = new Vector2(topLeftPos.x, topLeftPos.y + distanceMinY);
                        Vector2 _cEntityPos2 = new Vector2(topLeftPos.x, topLeftPos.y - distanceMinY);

                        float Value1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(start2D, end2D, _cEntityPos1);
                        float Value2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(start2D, end2D, _cEntityPos2);

                        if (Value1 < Value2)
                        {
                            proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x,
                                proObj.transform.localPosition.y + distanceMinY - distanceX, proObj.transform.localPosition.z);

                        }
                        else
                        {
                            proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x,
                                proObj.transform.localPosition.y - distanceMinY + distanceX, proObj.transform.localPosition.z);
                        }

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  6 ");
                    }
                }
                else if (minCornerRoomGuid != null && topLeftRoomGuid != null && minCornerRoomGuid == referFinalRoomDto.gUID && topLeftRoomGuid == referFinalRoomDto.gUID)
                {
                    // The center's own room decides whether distanceMinX is subtracted from or
                    // added to the half length.
                    string centerInRoom = ShareMethods.GetLoactionInRoomInside(cEntityPos);
                    if (centerInRoom != null && centerInRoom == referFinalRoomDto.gUID)
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (entityLength / 2 - distanceMinX)
                           - distanceX, proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                    }
                    else
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (entityLength / 2 + distanceMinX)
                            - distanceX, proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                    }

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  7 ");
                }
                else if (maxCornerRoomGuid != null && bottomRightRoomGuid != null && maxCornerRoomGuid == referFinalRoomDto.gUID && bottomRightRoomGuid == referFinalRoomDto.gUID)
                {
                    string centerInRoom = ShareMethods.GetLoactionInRoomInside(cEntityPos);
                    if (centerInRoom != null && centerInRoom == referFinalRoomDto.gUID)
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (entityLength / 2 - distanceMinX) 
                            + distanceX, proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                    }
                    else
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (entityLength / 2 + distanceMinX) 
                            + distanceX, proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                    }

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  8 ");
                }
                else if (minCornerRoomGuid != null && bottomRightRoomGuid != null && minCornerRoomGuid == referFinalRoomDto.gUID && bottomRightRoomGuid == referFinalRoomDto.gUID)
                {
                    string centerInRoom = ShareMethods.GetLoactionInRoomInside(cEntityPos);
                    if (centerInRoom != null && centerInRoom == referFinalRoomDto.gUID)
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x, proObj.transform.localPosition.y 
                            - (entityWidth / 2 - distanceMinY) - distanceX, proObj.transform.localPosition.z);
                    }
                    else
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x, proObj.transform.localPosition.y 
                            - (entityWidth / 2 + distanceMinY) - distanceX, proObj.transform.localPosition.z);

                    }

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  9 ");
                }
                else if (maxCornerRoomGuid != null && topLeftRoomGuid != null && maxCornerRoomGuid == referFinalRoomDto.gUID && topLeftRoomGuid == referFinalRoomDto.gUID)
                {
                    string centerInRoom = ShareMethods.GetLoactionInRoomInside(cEntityPos);
                    if (centerInRoom != null && centerInRoom == referFinalRoomDto.gUID)
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x, proObj.transform.localPosition.y
                            + (entityWidth / 2 - distanceMinY) + distanceX, proObj.transform.localPosition.z);
                    }
                    else
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x, proObj.transform.localPosition.y 
                            + (entityWidth / 2 + distanceMinY) + distanceX, proObj.transform.localPosition.z);

                    }

                }
                else if (minCornerRoomGuid != null)
                {
                    string centerInRoom = ShareMethods.GetLoactionInRoomInside(cEntityPos);
                    if (centerInRoom != null && centerInRoom == referFinalRoomDto.gUID)
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (entityLength / 2 - distanceMinX) 
                            - distanceX, proObj.transform.localPosition.y - (entityWidth / 2 - distanceMinY) - distanceX, proObj.transform.localPosition.z);
                    }
                    else
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (entityLength / 2 + distanceMinX) 
                            - distanceX, proObj.transform.localPosition.y - (entityWidth / 2 + distanceMinY) - distanceX, proObj.transform.localPosition.z);
                    }

                }
                else if (bottomRightRoomGuid != null)
                {
                    string centerInRoom = ShareMethods.GetLoactionInRoomInside(cEntityPos);
                    if (centerInRoom != null && centerInRoom == referFinalRoomDto.gUID)
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (entityLength / 2 - distanceMinX) + distanceX, proObj.transform.localPosition.y - (entityWidth / 2 - distanceMinY) - distanceX, proObj.transform.localPosition.z);
                    }
                    else
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (entityLength / 2 + distanceMinX) + distanceX, proObj.transform.localPosition.y - (entityWidth / 2 + distanceMinY) - distanceX, proObj.transform.localPosition.z);
                    }

                }
                else if (topLeftRoomGuid != null)
                {
                    string centerInRoom = ShareMethods.GetLoactionInRoomInside(cEntityPos);
                    if (centerInRoom != null && centerInRoom == referFinalRoomDto.gUID)
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (entityLength / 2 - distanceMinX) - distanceX, proObj.transform.localPosition.y + (entityWidth / 2 - distanceMinY) + distanceX, proObj.transform.localPosition.z);
                    }
                    else
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (entityLength / 2 + distanceMinX) - distanceX, proObj.transform.localPosition.y + (entityWidth / 2 + distanceMinY) + distanceX, proObj.transform.localPosition.z);
                    }

                }
                else if (maxCornerRoomGuid != null)
                {
                    string centerInRoom = ShareMethods.GetLoactionInRoomInside(cEntityPos);
                    if (centerInRoom != null && centerInRoom == referFinalRoomDto.gUID)
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (entityLength / 2 - distanceMinX) + distanceX, proObj.transform.localPosition.y + (entityWidth / 2 - distanceMinY) + distanceX, proObj.transform.localPosition.z);
                    }
                    else
                    {
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (entityLength / 2 + distanceMinX) + distanceX, proObj.transform.localPosition.y + (entityWidth / 2 + distanceMinY) + distanceX, proObj.transform.localPosition.z);
                    }
                }
            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  end ");
    }

    /// <summary>
    /// move product end
    /// </summary>
    /// <param name="proObj"></param>
    /// <param name="is3D"></param>
    public void MoveProductEnd(GameObject proObj, bool is3D)
    {
        // Commits the end of a product drag in 2D or 3D: syncs the other view and the DTO
        // coordinate, reassigns the room, snaps to walls in 2D or settles the height in 3D, then
        // warns through fnFurnitureAlignAlert about the first overlapping product of the same tag,
        // rebuilds column extras in 3D and updates room membership. It also stores moveFurData and
        // possibly intersectReferDto for SetFurnitureAlignLocation.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProductEnd  start ");
        if (proObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd begin");
        GameObject _2dObj = null;
        RoomProductDto endProductDto = null;
        ProduceSortList currentProduceSortList = ProduceSortList.defaultCommon;

        // In 2D the dragged object is the 2D one and carries its FurnitureInfo3D directly.
        if (!is3D) {
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd !is3D");
            _2dObj = proObj;
            if (proObj.GetComponent<FurnitureInfo3D>() != null)
            {
                FurnitureInfo3D product3dInfo = proObj.GetComponent<FurnitureInfo3D>();

                moveFurData = product3dInfo;

                // moveFurData is set on both paths so a later SetFurnitureAlignLocation knows
                // which product to move.
                RoomProductDto currGoProDaTo = ShareMethods.GetProductDataByGUID(product3dInfo.myProGUID);
                // coordinate is the plan position as an "x_y" string; it is written here and again
                // after snapping, since checkFurnitureIsAdsorbentWall may move the object.
                currGoProDaTo.coordinate = proObj.transform.localPosition.x + "_" + proObj.transform.localPosition.y;

                GameObject _3dObj = ShareMethods.GetProduct3DGObj(product3dInfo.myProGUID);
                if (_3dObj != null)
                {
                    // 3D position follows plan x and y over exceptNum, with the current height
                    // kept.
                    _3dObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x / ShareMethods.exceptNum, _3dObj.transform.localPosition.y, proObj.transform.localPosition.y / ShareMethods.exceptNum);
                }

                

                // RoomDtoGuid is refreshed before snapping because checkFurnitureIsAdsorbentWall
                // uses it as the reference room; an empty value makes it choose a room from the
                // corners.
                string isInRoomGuid = ShareMethods.GetLoactionInRoomInside(new Vector2(proObj.transform.localPosition.x, proObj.transform.localPosition.y));

                if (isInRoomGuid != null)
                {
                    currGoProDaTo.RoomDtoGuid = isInRoomGuid;
                }
                else
                {
                    currGoProDaTo.RoomDtoGuid = string.Empty;
                }

                endProductDto = currGoProDaTo;
                currentProduceSortList = product3dInfo.myProSort;

                checkFurnitureIsAdsorbentWall(proObj, currGoProDaTo);

                currGoProDaTo.coordinate = proObj.transform.localPosition.x + "_" + proObj.transform.localPosition.y;

                if (_3dObj != null)
                {
                    _3dObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x / ShareMethods.exceptNum, _3dObj.transform.localPosition.y, proObj.transform.localPosition.y / ShareMethods.exceptNum);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd !is3D end");
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd is3D");
            // In 3D the dragged object is the 3D root; its FurnitureInfo3D lives on the child
            // returned by CHouse3D_Drag.getXNT.
            GameObject nText = CHouse3D_Drag.getXNT(proObj);

            if (nText != null)
            {
                FurnitureInfo3D product3dInfo = nText.GetComponent<FurnitureInfo3D>();

                if (product3dInfo != null)
                {
                    moveFurData = product3dInfo;

                    // The 2D twin is looked up by GUID and may be missing; the coordinate is
                    // written either way.
                    _2dObj = ShareMethods.GetProductGObj(product3dInfo.myProGUID);

                    Vector3 localPos3D = proObj.transform.localPosition;

                    RoomProductDto currGoProDaTo = ShareMethods.GetProductDataByGUID(product3dInfo.myProGUID);

                    if (currGoProDaTo != null)
                    {
                        if (_2dObj != null)
                        {
                            // The 2D object takes 3D x and z times exceptNum, at drawing depth -6.
                            _2dObj.transform.localPosition = new Vector3(localPos3D.x * ShareMethods.exceptNum, localPos3D.z * ShareMethods.exceptNum, -6);
                            currGoProDaTo.coordinate = (localPos3D.x * ShareMethods.exceptNum) + "_" + (localPos3D.z * ShareMethods.exceptNum);
                        }
                        else {
                            currGoProDaTo.coordinate = (localPos3D.x * ShareMethods.exceptNum) + "_" + (localPos3D.z * ShareMethods.exceptNum);
                        }

                        string isInRoomGuid = ShareMethods.GetLoactionInRoomInside(new Vector2(localPos3D.x * ShareMethods.exceptNum, localPos3D.z * ShareMethods.exceptNum));

                        if (isInRoomGuid != null)
                        {
                            currGoProDaTo.RoomDtoGuid = isInRoomGuid;
                        }
                        else
                        {
                            currGoProDaTo.RoomDtoGuid = string.Empty;
                        }

						// A linked bedding DTO takes over the product's room and coordinate
						// directly.
						if (!string.IsNullOrEmpty (currGoProDaTo.BeddingGUID)) {
							
							RoomProductDto beddingDto = ShareMethods.GetProductDataByGUID (currGoProDaTo.BeddingGUID);
							if (beddingDto != null) {
                                beddingDto.RoomDtoGuid = currGoProDaTo.RoomDtoGuid;
                                beddingDto.coordinate = currGoProDaTo.coordinate;
							}

						}

						endProductDto = currGoProDaTo;
						currentProduceSortList = product3dInfo.myProSort;

                        // Height is settled only in 3D; a 2D drag keeps marginFloor.
                        SetHeightForMoveProductEnd(proObj, is3D);

                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd is3D end");
        }

		// Products of sort defaultShiPinID and defaultDiaoDing skip the overlap check.
		if (endProductDto != null && 
            currentProduceSortList != ProduceSortList.defaultShiPinID &&
            currentProduceSortList != ProduceSortList.defaultDiaoDing) {
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd product xifu");
            //判断家具之间是否有交叉
			string[] endProSize = endProductDto.realSize.Split ('_');

			string[] endCoordinate = endProductDto.coordinate.Split ('_');
			float endCoordinateX = (float)Convert.ToDouble (endCoordinate [0]);
			float endCoordinateY = (float)Convert.ToDouble (endCoordinate [1]);

			float endSizeX = (float)Convert.ToDouble (endProSize [0]);
			float endSizeY = (float)Convert.ToDouble (endProSize [1]);

			// Footprint rectangle of the moved item: realSize over furnitureScale with 5 added to
			// length and width, centered on the coordinate and rotated by 360 minus its angle, in
			// radians.
			List<Vector2> endFourv2 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex (endSizeX / ShareMethods.furnitureScale + 5, endSizeY / ShareMethods.furnitureScale + 5,
				new Vector2(endCoordinateX, endCoordinateY), (Mathf.Deg2Rad * (360 - (float)endProductDto.angle)));
			
			bool isIntersect = false;

			// Product IDs of all other live products are gathered first so their sorts come from
			// one fnGetProductSort call; the second loop then indexes that dictionary by
			// productID.
			List<string> proIDList = new List<string> ();
			foreach (RoomProductDto dtoRoom in ShareMethods.currentProgramData.RoomProductDtoList)
			{
				if (dtoRoom.DeleteStatus == 1)
					continue;
				if (dtoRoom.gUID == endProductDto.gUID)
				{
					continue;
				}
				proIDList.Add (dtoRoom.productID);
			}

			Dictionary<string,ProduceSortList> prodict = CSencesController.Instance.fnGetProductSort (proIDList);
			foreach (RoomProductDto dtoRoom in ShareMethods.currentProgramData.RoomProductDtoList)
			{
				if (dtoRoom.DeleteStatus == 1)
					continue;
				if (dtoRoom.gUID == endProductDto.gUID)
				{
					continue;
				}
				ProduceSortList currentProduceSort = prodict[dtoRoom.productID];
				// Only products sharing the moved item's TypeManager tag are compared.
				if (TypeManager.getTag (currentProduceSort) != TypeManager.getTag (currentProduceSortList)) {
					continue;
				}
				if (currentProduceSort == ProduceSortList.defaultDiaoDing) {
					continue;
				}
				// Food, bed and bedding items matching these checks are skipped, and the scan
				// carries on with the next item.
				if (currentProduceSort == ProduceSortList.defaultShiPinID && currentProduceSortList != ProduceSortList.defaultShiPinID) {
					continue;
				}
                if (currentProduceSort == ProduceSortList.defaultBedID && currentProduceSortList == ProduceSortList.defaultBeddingID) {
					continue;
				}
                if (currentProduceSort == ProduceSortList.defaultBeddingID && currentProduceSortList == ProduceSortList.defaultBedID) {
					continue;
				}

				string[] endProSize2 = dtoRoom.realSize.Split ('_');

				string[] endCoordinate2 = dtoRoom.coordinate.Split ('_');

				float endCoordinateX2 = (float)Convert.ToDouble (endCoordinate2 [0]);
				float endCoordinateY2 = (float)Convert.ToDouble (endCoordinate2 [1]);

				float endSizeX2 = (float)Convert.ToDouble (endProSize2 [0]);
				float endSizeY2 = (float)Convert.ToDouble (endProSize2 [1]);

				// The other product's footprint is built the same way, with the same padding of 5.
				List<Vector2> endFourv2_2 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex (endSizeX2 / ShareMethods.furnitureScale + 5, endSizeY2 / ShareMethods.furnitureScale + 5,
					new Vector2(endCoordinateX2, endCoordinateY2), (Mathf.Deg2Rad * (360 - (float)dtoRoom.angle)));

				// A corner for which isInPolygonOuterByVecs returns false counts as overlap; the
				// moved item's corners are tested against the other footprint and then the other
				// way round.
				foreach (Vector2 corner in endFourv2) {
					if (!ShareMethods.isInPolygonOuterByVecs (endFourv2_2, corner)) {
						isIntersect = true;
						break;
					}
				}
				if (!isIntersect) {
					foreach (Vector2 corner in endFourv2_2) {
						if (!ShareMethods.isInPolygonOuterByVecs (endFourv2, corner)) {
							isIntersect = true;
							break;
						}
					}
				}

				// Only the first overlapping product is kept in intersectReferDto before the
				// alert; SetFurnitureAlignLocation reads it afterwards.
				if(isIntersect)
				{
					intersectReferDto = dtoRoom;
					CSencesController.Instance.fnFurnitureAlignAlert ();
					break;
				}
			}
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd product end");
      
		}


        // For a defaultZhuZi item moved in 3D, CreateTiJiaoXianAndDingXianByRoomProDto runs on its
        // first child, MoveProDtoObjOnZhuZi shifts attached objects by the distance moved since
        // CHouse3D_Drag.lastPosition, and CreateYaoXianGObjToZhuZi runs last, in that order.
        if (is3D && endProductDto != null && currentProduceSortList == ProduceSortList.defaultZhuZi)
        {
            GameObject new_go = ShareMethods.GetProduct3DGObj(endProductDto.gUID);

            if (new_go != null)
            {
                GameObject go = new_go.transform.GetChild(0).gameObject;

                DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(endProductDto, go);

                Vector3 _dis = new_go.transform.position - CHouse3D_Drag.lastPosition;

                DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjOnZhuZi(endProductDto, go, _dis);

                DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(endProductDto);
            }
        }


        // Room membership follows the 2D object's final position in both modes; it stays unchanged
        // when no 2D object exists.
        if (_2dObj != null)
        {
	        SetProductInRoom(_2dObj);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProductEnd  end ");
    }

	/// <summary>
	/// Moves the last dragged product against the product it overlapped: the reference footprint is
	/// grown by the moved item's axis-aligned size, and the moved center is projected onto the
	/// nearest edge of that grown box. Needs moveFurData and intersectReferDto from MoveProductEnd;
	/// returns at once when no drag was recorded.
	/// </summary>
	public void SetFurnitureAlignLocation()
	{
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetFurnitureAlignLocation  start ");
		if (moveFurData == null) {
            return;
		}

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetFurnitureAlignLocation  1 ");

		// Both the DTO and the 3D object are fetched by the GUID stored in moveFurData.
		RoomProductDto firstProDto = ShareMethods.GetProductDataByGUID (moveFurData.myProGUID);
		GameObject go3d = ShareMethods.GetProduct3DGObj (moveFurData.myProGUID);
		string[] nameParam = firstProDto.realSize.Split ('_');
		string[] coordinateFur = firstProDto.coordinate.Split ('_');

		float coorX = (float)Convert.ToDouble (coordinateFur [0]);
		float coorY = (float)Convert.ToDouble (coordinateFur [1]);
		float length = (float)Convert.ToDouble (nameParam [0]);
		float width = (float)Convert.ToDouble (nameParam [1]);

		// The moved item's unpadded corners are reduced to an axis-aligned box; its width and
		// height are what the reference footprint grows by.
		List<Vector2> movedCorners = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex (length / ShareMethods.furnitureScale, width / ShareMethods.furnitureScale,
			new Vector2(coorX, coorY), (Mathf.Deg2Rad * (360 - (float)firstProDto.angle)));

		//最小最大的坐标
		float minX = movedCorners [0].x;
		float maxX = movedCorners [0].x;
		float minY = movedCorners [0].y;
		float maxY = movedCorners [0].y;
		foreach (Vector2 corner in movedCorners) {
			if (corner.x > maxX) {
				maxX = corner.x;
			}
			if (corner.x < minX) {
				minX = corner.x;
			}

			if (corner.y > maxY) {
				maxY = corner.y;
			}
			if (corner.y < minY) {
				minY = corner.y;
			}
		}

		// intersectReferDto is read without a check, so MoveProductEnd must have found an overlap
		// before this runs.
		string[] nameParam2 = intersectReferDto.realSize.Split ('_');
		string[] coordinateFur2 = intersectReferDto.coordinate.Split ('_');
		float coorX2 = (float)Convert.ToDouble (coordinateFur2 [0]);
		float coorY2 = (float)Convert.ToDouble (coordinateFur2 [1]);
		float length2 = (float)Convert.ToDouble (nameParam2 [0]);
		float width2 = (float)Convert.ToDouble (nameParam2 [1]);

		// Reference size plus the moved box's extent: a reference 200 wide and a moved box 60 wide
		// give a footprint built 260 wide, turned by the reference angle.
		List<Vector2> referenceCorners = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex (length2 / ShareMethods.furnitureScale + Mathf.Abs(maxX - minX), 
			width2 / ShareMethods.furnitureScale + Mathf.Abs(maxY - minY),
			new Vector2(coorX2, coorY2), (Mathf.Deg2Rad * (360 - (float)intersectReferDto.angle)));


		float minX2 = referenceCorners [0].x;
		float maxX2 = referenceCorners [0].x;
		float minY2 = referenceCorners [0].y;
		float maxY2 = referenceCorners [0].y;
		foreach (Vector2 corner in referenceCorners) {
			if (corner.x > maxX2) {
				maxX2 = corner.x;
			}
			if (corner.x < minX2) {
				minX2 = corner.x;
			}

			if (corner.y > maxY2) {
				maxY2 = corner.y;
			}
			if (corner.y < minY2) {
				minY2 = corner.y;
			}
		}

		//矩形4个点坐标
		List<Vector2> boxCorners = new List<Vector2>();
		// The grown box's corners go min-min, min-max, max-max, max-min, so consecutive pairs give
		// its left, top, right and bottom edges, and the last edge wraps back to the first corner.
		boxCorners.Add (new Vector2(minX2, minY2));
		boxCorners.Add (new Vector2(minX2, maxY2));
		boxCorners.Add (new Vector2(maxX2, maxY2));
		boxCorners.Add (new Vector2(maxX2, minY2));

		// Starts far above any expected distance so the first edge always wins; later edges
		// replace it only when strictly closer.
		float currentMinD = 1000000.0f;
		Vector2 newPos = new Vector2();
		for (int i = 0; i < boxCorners.Count; i++) {
			Vector2 edgeStart = boxCorners [i];
			Vector2 edgeEnd = new Vector2 ();
			if (i == boxCorners.Count - 1) {
				edgeEnd = boxCorners [0];
			} else {
				edgeEnd = boxCorners [i + 1];
			}
			// Example: with the grown box spanning x -130..130 and y -70..70 and the moved center
			// at (90, 10), the right edge at 40 away is nearest, so the new center is (130, 10).
			float tempDis = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance (edgeStart, edgeEnd, new Vector2 (coorX, coorY));
			if(tempDis < currentMinD)
			{
				currentMinD = tempDis;
				bool isOutSegment = false;
				// The foot point may land on the edge's extension; it is taken either way.
				newPos = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord (edgeStart, edgeEnd, new Vector2 (coorX, coorY),
					out isOutSegment);
			}
		}


		// DTO, 2D object and 3D object all take the same new plan position, 3D at the plan values
		// over exceptNum.
		firstProDto.coordinate = newPos.x + "_" + newPos.y;
		GameObject cGPro2dObj = ShareMethods.GetProductGObj (moveFurData.myProGUID);
		if (cGPro2dObj != null) {
			cGPro2dObj.transform.localPosition = new Vector3 (newPos.x, newPos.y, cGPro2dObj.transform.localPosition.z);
		}
		if (go3d != null) {
			go3d.transform.localPosition = new Vector3 (newPos.x / ShareMethods.exceptNum, go3d.transform.localPosition.y, newPos.y / ShareMethods.exceptNum);
		}

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetFurnitureAlignLocation  end ");
	}

	/// <summary>
	/// Returns true when the padded footprints of two products overlap, using each 2D object's
	/// current rotation. Both 2D objects are moved under houseAnchor for the test so their
	/// rotations are read in the same space, and their parents are put back before returning.
	/// Returns false when either 2D object is missing.
	/// </summary>
	public bool SetAdsorption(RoomProductDto product,RoomProductDto pro)
	{
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAdsorption  start  product ");
        //判断家具之间是否有交叉
		GameObject _2dObj = ShareMethods.GetProductGObj (product.gUID);
		GameObject _2dObj2 = ShareMethods.GetProductGObj (pro.gUID);
		if (_2dObj == null || _2dObj2 == null) {
			return false;
		}

		GameObject parent1 = _2dObj.transform.parent.gameObject;
		GameObject parent2 = _2dObj2.transform.parent.gameObject;

		// Unity keeps the world pose when reparenting, so only the local values change while the
		// objects sit under houseAnchor.
		_2dObj.transform.parent = GlobalObject.houseAnchor.transform;
		_2dObj2.transform.parent = GlobalObject.houseAnchor.transform;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAdsorption  1");
		string[] endProSize = product.realSize.Split ('_');
		string[] endCoordinate = product.coordinate.Split ('_');

		float endCoordinateX = float.Parse (endCoordinate [0]);
		float endCoordinateY = float.Parse (endCoordinate [1]);

		float endSizeX = (float)Convert.ToDouble (endProSize [0]);
		float endSizeY = (float)Convert.ToDouble (endProSize [1]);

		// Unlike MoveProductEnd, the rotation is the object's Z euler angle taken directly rather
		// than 360 minus the DTO angle.
		List<Vector2> endFourv2 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex (endSizeX / ShareMethods.furnitureScale + 5, endSizeY / ShareMethods.furnitureScale + 5,
			new Vector2(endCoordinateX, endCoordinateY), (Mathf.Deg2Rad * _2dObj.transform.localEulerAngles.z));

		bool isIntersect = false;

		string[] endProSize2 = pro.realSize.Split ('_');

		string[] endCoordinate2 = pro.coordinate.Split ('_');

		float endCoordinateX2 = float.Parse (endCoordinate2 [0]);
		float endCoordinateY2 = float.Parse (endCoordinate2 [1]);

		float endSizeX2 = (float)Convert.ToDouble (endProSize2 [0]);
		float endSizeY2 = (float)Convert.ToDouble (endProSize2 [1]);

		List<Vector2> endFourv2_2 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex (endSizeX2 / ShareMethods.furnitureScale + 5, endSizeY2 / ShareMethods.furnitureScale + 5,
			new Vector2(endCoordinateX2, endCoordinateY2), (Mathf.Deg2Rad * _2dObj2.transform.localEulerAngles.z));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAdsorption 2");
		// A corner exactly shared by both rectangles, or one for which isInPolygonOuterByVecs
		// returns false, marks overlap.
		foreach (Vector2 corner in endFourv2) {
			if (endFourv2_2.Contains (corner)) {
				isIntersect = true;
				break;
			}
			if(!ShareMethods.isInPolygonOuterByVecs(endFourv2_2,corner))
			{
				isIntersect = true;
				break;
			}
		}
		if (!isIntersect) {
			foreach (Vector2 corner in endFourv2_2) {
				if (endFourv2.Contains (corner)) {
					isIntersect = true;
					break;
				}
				if (!ShareMethods.isInPolygonOuterByVecs (endFourv2, corner)) {
					isIntersect = true;
					break;
				}
			}

			// As a last test, each object's world x and z position is checked against the other's
			// footprint.
			if (!ShareMethods.isInPolygonOuterByVecs (endFourv2_2, new Vector2 (_2dObj.transform.position.x, _2dObj.transform.position.z)) ||
				!ShareMethods.isInPolygonOuterByVecs (endFourv2, new Vector2 (_2dObj2.transform.position.x, _2dObj2.transform.position.z))) {
				isIntersect = true; 
			}
		}

		// Parents are restored on every path past the null check, so the caller's hierarchy ends
		// as it was.
		_2dObj.transform.parent = parent1.transform;
		_2dObj2.transform.parent = parent2.transform;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAdsorption  end");
		return isIntersect;
	}

    /// <summary>
    /// Settles the height of a product after a move. defaultShiPinID items are stacked on the
    /// highest product under them or, for category 3175, linked to a product of sort defaultBedID
    /// or defaultCommon below; defaultDiaoDengID and defaultXiDingDengID items take the height of
    /// the first category 7333 product above them. Works on the 3D object in both modes and updates
    /// the UpProductGUID and OnProductsGUID links that the stacking walks later follow.
    /// </summary>
    public void SetHeightForMoveProductEnd(GameObject cProObj, bool is3D)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  start");
        GameObject raycast_Object = null;
        bool isShiPin = false;

        FurnitureInfo3D furInfo = null;

        // From 2D the 3D twin is looked up by GUID; in both modes FurnitureInfo3D is read from the
        // getXNT child.
        if (!is3D)
        {
            FurnitureInfo3D _2dFur3DInfo = cProObj.GetComponent<FurnitureInfo3D>();
            raycast_Object = ShareMethods.GetProduct3DGObj(_2dFur3DInfo.myProGUID);
            if (raycast_Object != null)
            {
                GameObject xNT_Object = CHouse3D_Drag.getXNT(raycast_Object);
                furInfo = xNT_Object.GetComponent<FurnitureInfo3D>();
            }
        }
        else
        {
            GameObject xNT_Object = CHouse3D_Drag.getXNT(cProObj);
            furInfo = xNT_Object.GetComponent<FurnitureInfo3D>();
            raycast_Object = cProObj;
        }

        ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  1");

        RoomProductDto cProductDto = null;
        if (furInfo != null)
        {
            cProductDto = ShareMethods.GetProductDataByGUID(furInfo.myProGUID);
            if (furInfo.myProSort == ProduceSortList.defaultShiPinID)
            {
                isShiPin = true;
            }
            else
            {
                isShiPin = false;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  2");
        if (isShiPin && raycast_Object != null)//食品 上面能不能有东西由自己判断 
        {
            Vector3 positionPoint = new Vector3();
            List<Vector2> v2List = new List<Vector2>();
            bool isOverLap = false;
            float pLength = 0;
            float pWidth = 0;
            RoomProductDto overlapObj = null;
            List<RoomProductDto> overLapObjs = new List<RoomProductDto>();
            GameObject ga2DBox_new = null;
            RoomProductDto currProDto = null;

            // Footprint in 3D units: realSize over exceptNum and furnitureScale.
            GetProBoxcolliderMinAndMaxPoint(raycast_Object, out pLength, out pWidth);

            // overlapObj is the last overlapping product in RoomProductDtoList order and
            // overLapObjs lists them all.
            isOverLap = isOverLapProduct(raycast_Object, pLength, pWidth, out overlapObj, out overLapObjs);

            bool seted = false;

            if (isOverLap)
            {
                // currProDto becomes the support candidate used for the stacking links further
                // down.
                if (overlapObj != null) {
                    ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  3");
                    currProDto = overlapObj;
                    GameObject ga2DBox = ShareMethods.GetProduct3DGObj(overlapObj.gUID);
                    ga2DBox_new = ga2DBox;
                    ProductModels cPro = CSencesController.Instance.fnGetProductModels(overlapObj.ModelID);
                    float height = 0;
                    // The stacking height is the tallest model among all overlapping products,
                    // model Height over exceptNum and furnitureScale; with no list it falls back
                    // to overlapObj's own model.
                    if (overLapObjs != null && overLapObjs.Count > 0)
                    {
                        for (int i = 0; i < overLapObjs.Count; i++)
                        {
                            ProductModels otherPro = CSencesController.Instance.fnGetProductModels(overLapObjs[i].ModelID);
                            if (height < otherPro.Height / ShareMethods.exceptNum / ShareMethods.furnitureScale)
                            {
                                height = (float)otherPro.Height / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                            }
                        }
                    }
                    else
                    {
                        height = (float)cPro.Height / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    }

                    RoomProductDto moveDto = furInfo.GetMyProductDto();
                    string[] prosize = moveDto.realSize.Split('_');
                    float csizeX = (float)Convert.ToDouble(prosize[0]);
                    float csizeY = (float)Convert.ToDouble(prosize[1]);
                    // Corner points of the moved item's footprint in world x and z, plus its
                    // center added after, are the ray origins tried below.
                    v2List = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(csizeX / ShareMethods.furnitureScale / ShareMethods.exceptNum, csizeY / ShareMethods.furnitureScale / ShareMethods.exceptNum, new Vector2(raycast_Object.transform.position.x, raycast_Object.transform.position.z),
                      (Mathf.Deg2Rad * (float)moveDto.angle));

                    // Ray origins sit at the support object's world y plus the tallest overlapping
                    // height plus 2.8.
                    positionPoint = new Vector3(raycast_Object.transform.position.x, ga2DBox.transform.position.y + height + 2.8f, raycast_Object.transform.position.z);
                    v2List.Add(new Vector2(raycast_Object.transform.position.x, raycast_Object.transform.position.z));

                    ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  4");
                }

                //找到离下方家具最近的射线起点
                float minDistance = 10000f;
                // lowestPoint keeps its default of the world origin until some ray hits furniture.
                Vector3 lowestPoint = new Vector3();
                RaycastHit[] hit;
                // Each origin is cast straight down. Hits on the moved object itself, matched by
                // the collider's grandparent name, are ignored; the origin with the shortest drop
                // to furniture is kept, which is the one over the highest surface since all
                // origins share one height.
                foreach (Vector2 v2 in v2List)
                {
                    Vector3 origin = new Vector3(v2.x, positionPoint.y, v2.y);
                    hit = Physics.RaycastAll(origin, Vector3.down, 1000f);
                    if (hit.Length > 0)
                    {
                        float minHitDistance = 100000f;
                        foreach (RaycastHit furHit in hit)
                        {
                            if (furHit.collider.CompareTag("Furniture"))
                            {
                                if (furHit.collider.transform.parent == null || furHit.collider.transform.parent.parent == null)
                                {
                                    continue;
                                }
                                if (furHit.collider.transform.parent.parent.name == raycast_Object.name)
                                {
                                    continue;
                                }
                                float dis = origin.y - furHit.point.y;
                                if (minHitDistance > dis)
                                {
                                    minHitDistance = dis;
                                }
                            }
                        }
                        if (minDistance > minHitDistance)
                        {
                            minDistance = minHitDistance;
                            lowestPoint = origin;
                        }
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  5");
                // A second cast from the chosen origin gathers every hit for the category check.
                hit = Physics.RaycastAll(lowestPoint, Vector3.down, 1000f);
                if (hit.Length > 0)
                {
                    // Category 3175 items only: the hits are scanned for a product of sort
                    // defaultBedID or defaultCommon, whose GUID is the hit object's grandparent
                    // name before the first '_'.
                    if (cProductDto.categoryID == 3175)
                    {//床垫放到床上
                        foreach (RaycastHit bedHit in hit)
                        {
                            if (bedHit.transform.CompareTag("Furniture") && bedHit.transform.parent.parent != null)
                            {
                                string guid = bedHit.transform.parent.parent.name.Split('_')[0];
                                RoomProductDto hitDto = ShareMethods.GetProductDataByGUID(guid);
                                if (hitDto == null)
                                {
                                    continue;
                                }
                                Products hitPro = CSencesController.Instance.fnGetProducts(hitDto.productID);
                                if (hitPro.proSort != ProduceSortList.defaultBedID && hitPro.proSort != ProduceSortList.defaultCommon)
                                {
                                    continue;
                                }
                                bool hasBedPoint = false;
                                float oldMarginFloor = (float)cProductDto.marginFloor;
                                cProductDto.marginFloor = bedHit.point.y * ShareMethods.exceptNum;
                                // For targets of category 1010 or 22400 that have a bed_point
                                // child, the loop ends after this block.
                                if (hitDto.categoryID == 1010 || hitDto.categoryID == 22400)
                                {
                                    GameObject bedObj = bedHit.transform.parent.gameObject;
                                    for (int j = 0; j < bedObj.transform.childCount; j++)
                                    {
                                        if (bedObj.transform.GetChild(j).name.ToLower().Contains("bed_point"))
                                        {
                                            hasBedPoint = true;
                                            break;
                                        }
                                    }
                                    // A target without any child whose name contains bed_point is
                                    // passed over and the scan moves to the next hit.
                                    if (!hasBedPoint)
                                    {
                                        continue;
                                    }
                                    //目标床已有别的床垫 把原来的床垫删掉
                                    if (hitDto.BeddingGUID != null && hitDto.BeddingGUID.Length > 5 && cProductDto.BeddingGUID != hitDto.gUID)
                                    {
                                        // A target already linked to a different bedding gets that
                                        // bedding hidden in 2D and 3D and marked deleted; in 2D a
                                        // clone of it is stored as lastBeddingDto on the newest
                                        // undo record, whose productDto gets this target as
                                        // BeddingGUID.
                                        GameObject oldBedding3D = ShareMethods.GetProduct3DGObj(hitDto.BeddingGUID);
                                        if (oldBedding3D != null)
                                        {
                                            oldBedding3D.SetActive(false);
                                        }
                                        GameObject oldBedding2D = ShareMethods.GetProductGObj(hitDto.BeddingGUID);
                                        if (oldBedding2D != null)
                                        {
                                            oldBedding2D.SetActive(false);
                                        }
                                        RoomProductDto oldBedding = ShareMethods.GetProductDataByGUID(hitDto.BeddingGUID);
                                        var undoList = CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList;
                                        // The undo record is touched only in 2D and only when the
                                        // list holds more than one entry.
                                        if (!is3D && undoList != null && undoList.Count > 1)
                                        {
                                            if (oldBedding != null)
                                            {
                                                undoList[undoList.Count - 1].lastBeddingDto = oldBedding.Clone();
                                            }
                                            if (undoList[undoList.Count - 1].productDto != null)
                                            {
                                                undoList[undoList.Count - 1].productDto.BeddingGUID = hitDto.gUID;
                                            }
                                        }
                                        if (oldBedding != null)
                                        {
                                            oldBedding.DeleteStatus = 1;
                                        }
                                        hasBedPoint = true;
                                    }
                                    if (cProductDto.BeddingGUID == null || cProductDto.BeddingGUID == string.Empty)
                                    {
                                        hasBedPoint = true;
                                    }
                                    GameObject bedding3D = ShareMethods.GetProduct3DGObj(cProductDto.gUID);
                                    if (hasBedPoint)
                                    {
                                        // seted skips the stacking-link update further down, since
                                        // the item is now tied to this target instead.
                                        seted = true;
                                        // The product this item was linked to before loses its
                                        // link before the new pair is written both ways.
                                        if (cProductDto.BeddingGUID != null && cProductDto.BeddingGUID.Length > 5)
                                        {
                                            RoomProductDto oldBed = ShareMethods.GetProductDataByGUID(cProductDto.BeddingGUID);
                                            if (oldBed != null)
                                            {
                                                oldBed.BeddingGUID = null;
                                            }
                                        }
                                        if (hitDto.angle != cProductDto.angle)
                                        {
                                            cProductDto.angle = hitDto.angle;
                                        }
                                        hitDto.BeddingGUID = cProductDto.gUID;
                                        cProductDto.BeddingGUID = hitDto.gUID;
                                        // An item that sat on another product is removed from that
                                        // product's OnProductsGUID list.
                                        if (cProductDto.UpProductGUID != null && cProductDto.UpProductGUID != string.Empty)
                                        {
                                            RoomProductDto proDto = ShareMethods.GetProductDataByGUID(cProductDto.UpProductGUID);
                                            if (proDto != null && proDto.OnProductsGUID.Contains(cProductDto.gUID))
                                            {
                                                proDto.OnProductsGUID = getOnProductsGUIDStr(proDto.OnProductsGUID, cProductDto.gUID, false);
                                            }
                                        }
                                        //床垫的尺寸跟随床
                                        string[] realParam = cProductDto.realSize.Split('_');

                                        string[] originalParm = cProductDto.originalSize.Split('_');

                                        // Length and width come from the target; height stays the
                                        // item's own, so realSize keeps three parts.
                                        string[] currParam = hitDto.realSize.Split('_');
                                        realParam[0] = currParam[0];
                                        realParam[1] = currParam[1];

                                        GameObject _2dObj = ShareMethods.GetProductGObj(cProductDto.gUID);

                                        // 2D widget and collider sizes are realSize over
                                        // furnitureScale, truncated to whole units.
                                        int proLength = (int)(float.Parse(realParam[0]) / ShareMethods.furnitureScale);
                                        int proWidth = (int)(float.Parse(realParam[1]) / ShareMethods.furnitureScale);

                                        _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = proLength;
                                        _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = proWidth;

                                        _2dObj.GetComponent<BoxCollider>().size = new Vector3(proLength, proWidth, 1);

                                        _2dObj.transform.localEulerAngles = new Vector3(0, 0, (float)cProductDto.angle);

                                        // 3D scale is realSize over originalSize per axis; the
                                        // height ratio stays 1 when the original height is "0". A
                                        // real length of 1800 over an original 2000 gives an x
                                        // scale of 0.9.
                                        float xScale = float.Parse(realParam[0]) / float.Parse(originalParm[0]);
                                        float yScale = 1;
                                        if (originalParm[2] != "0")
                                        {
                                            yScale = float.Parse(realParam[2]) / float.Parse(originalParm[2]);
                                        }

                                        float zScale = float.Parse(realParam[1]) / float.Parse(originalParm[1]);

                                        bedding3D.transform.GetChild(0).localScale = new Vector3(xScale, yScale, zScale);
                                        // The model child faces 180 minus the item angle, the
                                        // mapping used throughout for 3D product children.
                                        bedding3D.transform.GetChild(0).localEulerAngles = new Vector3(0f, -(float)cProductDto.angle + 180f, 0f);

                                        cProductDto.realSize = realParam[0] + "_" + realParam[1] + "_" + realParam[2];

                                        GameObject parObj = bedHit.transform.parent.gameObject;
                                        // The first bed_point child under the hit's parent sets
                                        // the exact 3D position; marginFloor, the 2D position and
                                        // coordinate are then derived from it.
                                        for (int k = 0; k < parObj.transform.childCount; k++)
                                        {
                                            if (parObj.transform.GetChild(k).name.ToLower().Contains("bed_point"))
                                            {
                                                bedding3D.transform.position = parObj.transform.GetChild(k).position;
                                                cProductDto.marginFloor = ShareMethods.exceptNum * bedding3D.transform.localPosition.y;
                                                _2dObj.transform.localPosition = new Vector3(bedding3D.transform.localPosition.x * ShareMethods.exceptNum, bedding3D.transform.localPosition.z * ShareMethods.exceptNum, _2dObj.transform.localPosition.z);

                                                cProductDto.coordinate = _2dObj.transform.localPosition.x + "_" + _2dObj.transform.localPosition.y;
                                                var undoRecords = CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList;
                                                // In 2D the newest undo record takes the new
                                                // marginFloor as well.
                                                if (!is3D && undoRecords.Count > 0 && undoRecords[undoRecords.Count - 1].productDto != null)
                                                {
                                                    undoRecords[undoRecords.Count - 1].productDto.marginFloor = cProductDto.marginFloor;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        cProductDto.marginFloor = oldMarginFloor;
                                    }
                                    break;
                                }
                            }
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  6");
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  8");
                currProDto = null;
            }

            // Unless tied to a target above, an item with no bedding link updates its stacking: it
            // leaves its old support's OnProductsGUID list and, when currProDto is set, joins that
            // product's list and records it as UpProductGUID; with no support UpProductGUID is
            // cleared.
            if (cProductDto != null && !seted)
            {
                if (cProductDto.BeddingGUID == null || cProductDto.BeddingGUID == string.Empty)
                {
                    // getOnProductsGUIDStr rebuilds the comma list with the GUID taken out or
                    // added.
                    if (cProductDto.UpProductGUID != string.Empty && cProductDto.UpProductGUID != null)
                    {
                        RoomProductDto proDto = ShareMethods.GetProductDataByGUID(cProductDto.UpProductGUID);
                        if (proDto != null && proDto.OnProductsGUID != null && proDto.OnProductsGUID != string.Empty && proDto.OnProductsGUID.Contains(cProductDto.gUID))
                        {
                            proDto.OnProductsGUID = getOnProductsGUIDStr(proDto.OnProductsGUID, cProductDto.gUID, false);
                        }

                        if (currProDto != null)
                        {
                            cProductDto.UpProductGUID = currProDto.gUID;
                            // A null list becomes an empty string first so Contains can run on it.
                            if (currProDto.OnProductsGUID == null)
                            {
                                currProDto.OnProductsGUID = string.Empty;
                            }
                            if (!currProDto.OnProductsGUID.Contains(cProductDto.gUID))
                            {
                                currProDto.OnProductsGUID = getOnProductsGUIDStr(currProDto.OnProductsGUID, cProductDto.gUID, true);
                            }
                        }
                        else
                        {
                            cProductDto.UpProductGUID = null;
                        }
                    }
                    else if (currProDto != null)
                    {
                        cProductDto.UpProductGUID = currProDto.gUID;
                        if (currProDto.OnProductsGUID == null)
                        {
                            currProDto.OnProductsGUID = string.Empty;
                        }
                        if (!currProDto.OnProductsGUID.Contains(cProductDto.gUID))
                        {
                            currProDto.OnProductsGUID = getOnProductsGUIDStr(currProDto.OnProductsGUID, cProductDto.gUID, true);
                        }
                    }
                }
			}

			ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  9");
		}
		else if(furInfo.myProSort == ProduceSortList.defaultDiaoDengID || furInfo.myProSort == ProduceSortList.defaultXiDingDengID)
		{
			// Lamps: a ray cast upward from height 0.5 takes the first Furniture hit belonging to
			// a category 7333 product, and marginFloor becomes that hit's height times exceptNum.
			ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  10");
			//设置吸顶灯 吊灯 的高度
			if(raycast_Object != null){
				Vector3 rayPoint = new Vector3(raycast_Object.transform.position.x,0.5f,raycast_Object.transform.position.z);
				RaycastHit[] hit = Physics.RaycastAll (rayPoint, Vector3.up, 10000);
				if (hit.Length > 0) {
					for (int i = 0; i < hit.Length; i++) {
						if (hit [i].transform != null && hit [i].transform.CompareTag ("Furniture")) {
							if(hit[i].transform.parent != null && hit[i].transform.parent.parent != null)
							{
								// The product GUID is the hit object's grandparent name before the
								// first '_'.
								string guid = hit[i].transform.parent.parent.name.Split('_')[0];
								RoomProductDto dto = ShareMethods.GetProductDataByGUID(guid);
								if(dto != null && dto.categoryID == 7333)
								{
									cProductDto.marginFloor = hit [i].point.y * ShareMethods.exceptNum;
									break;
								}
							}
						} 
					}
				}
				// The 3D height is rewritten from marginFloor even when no hit matched, which then
				// reapplies the stored value.
				if(cProductDto != null)
				{
					raycast_Object.transform.localPosition = new Vector3(raycast_Object.transform.localPosition.x,(float)cProductDto.marginFloor / ShareMethods.exceptNum,raycast_Object.transform.localPosition.z);
				}
 			}
		}

        ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  end");
    }

	/// <summary>
	/// Returns the highest world y at which the segment from sermentA to segmentB crosses a
	/// triangle of the given meshes, with intersection set true when any crossing was found;
	/// returns 0 otherwise. Null entries and meshes named Furniture_XNT are skipped.
	/// </summary>
	public float FindSegmentIntersectionFurnitureGObj(MeshFilter[] MeshFilters ,Vector3 sermentA, Vector3 segmentB, out bool intersection)
	{
		// Shows the segment in red for 100 seconds in the Scene view.
		Debug.DrawLine (sermentA, segmentB, Color.red, 100f);
		intersection = false;
		Dest.Math.Segment3 segment = new Dest.Math.Segment3 (sermentA, segmentB);
		float height = 0;
		Dest.Math.Segment3Triangle3Intr intersectionResult = default(Dest.Math.Segment3Triangle3Intr);

		//检查N 个 mesh   N个点 
		foreach (MeshFilter mf in MeshFilters) {
			if (mf == null || mf.name == "Furniture_XNT") {
				continue;
			}
			// Reading mf.mesh gives Unity's per-object mesh instance; triangles are index triples
			// into vertices, which are moved into world space one by one.
			int[] triangle = mf.mesh.triangles;
			Vector3[] point = mf.mesh.vertices;
			for (int i = 0; i < triangle.Length; i += 3) {    
				Vector3 v1 = point [triangle [i]];
				Vector3 v2 = point [triangle [i + 1]];
				Vector3 v3 = point [triangle [i + 2]];
				v1 = mf.transform.TransformPoint (v1);
				v2 = mf.transform.TransformPoint (v2);
				v3 = mf.transform.TransformPoint (v3);
				// Triangles whose three vertices share x and z collapse onto one vertical line and
				// are skipped.
				if (v1.x == v2.x && v2.x == v3.x && v1.z == v2.z && v2.z == v3.z) {//投射的垂直位置
				} else {
					bool isInTri = Dest.Math.Intersection.FindSegment3Triangle3 (ref segment, v1, v2, v3, ref intersectionResult);

                    // Only a single-point crossing is counted.
                    if (intersectionResult.IntersectionType == Dest.Math.IntersectionTypes.Point)
                    {
                        intersection = true;                       
                        // height starts at 0, so crossings below y 0 never raise it.
                        if (height < intersectionResult.Point.y)
                        {
                            height = intersectionResult.Point.y;
                        }
                    }
				}
			}
		}
		return height;
	}

    /// <summary>
    /// Coroutine that parks the object under furniturePanel's parent, sets the model child's world
    /// yaw to 180 minus the DTO angle and puts the object back under furniturePanel. All work
    /// happens before the single yield, so the first step after StartCoroutine does everything.
    /// </summary>
    public IEnumerator setBeddingAngle(RoomProductDto c3DProDto,GameObject c3DObj){

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setBeddingAngle  star");
        c3DObj.transform.parent = GlobalObject.furniturePanel.transform.parent;//临时给床垫一个父节点
        c3DObj.transform.GetChild(0).rotation = Quaternion.Euler(0, -(float)c3DProDto.angle + 180f, 0);
        c3DObj.transform.parent = GlobalObject.furniturePanel.transform;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setBeddingAngle  end");
        yield return 0;
    }

    /// <summary>
    /// Walks the OnProductsGUID chain of stacked 3D products. Record mode reparents each live
    /// stacked item under cObj, or under its first child when rotating, so it follows cObj, and
    /// keeps the link in onProductsRelativePosDic. Restore mode moves each recorded item under the
    /// recorded transform's parent and rewrites its 2D position, coordinate and, when rotating,
    /// angle from the 3D result. Both modes recurse into items stacked on each item.
    /// </summary>
    public void recordOnProductsRelativePos(GameObject cObj, bool isRecord, bool isRotate)
    {
        ShareMethods.shareMethods.AddLogStrMessage("recordOnProductsRelativePos start");
        if (cObj == null)
        {
            return;
        }
        // The GUID is the name part before the first '_' when there is one, so "abc_3D" gives
        // "abc".
        string guid = cObj.name;
        if (cObj.name.Split('_').Length > 1) {
            guid = cObj.name.Split('_')[0];
        } 

        RoomProductDto cDto = ShareMethods.GetProductDataByGUID(guid);
        // A list of 5 characters or fewer is treated as empty.
        if (cDto != null && cDto.OnProductsGUID != null && cDto.OnProductsGUID.Length > 5)
        {
            string[] onProductsArray = cDto.OnProductsGUID.Split(',');
            ShareMethods.shareMethods.AddLogStrMessage("recordOnProductsRelativePos 1");
            for (int i = 0; i < onProductsArray.Length; i++)
            {
                RoomProductDto onProDto = ShareMethods.GetProductDataByGUID(onProductsArray[i]);
                if (onProDto != null && onProDto.DeleteStatus == 0 && ShareMethods.GetProduct3DGObj(onProDto.gUID) != null)
                {
                    GameObject temp3dObj = ShareMethods.GetProduct3DGObj(onProDto.gUID);
                    if (isRecord)
                    {
                        // The ContainsKey test stops a product from being recorded twice, which
                        // also ends the recursion if the chain leads back to an item already
                        // recorded.
                        if (!onProductsRelativePosDic.ContainsKey(onProDto.gUID))
                        {
                            onProductsRelativePosDic.Add(onProDto.gUID, cObj.transform);
                            if (isRotate)
                            {
                                temp3dObj.transform.parent = cObj.transform.GetChild(0);
                            }
                            else
                            {
                                // Without rotation the item goes under cObj itself rather than its
                                // model child.
                                temp3dObj.transform.parent = cObj.transform;
                            }

                            recordOnProductsRelativePos(temp3dObj, isRecord, isRotate);
                        }
                    }
                    else
                    {
                        if (temp3dObj != null && onProductsRelativePosDic.ContainsKey(onProDto.gUID))
                        {
                            // A recorded transform named Main Camera sends the item to the
                            // camera's parent instead of the transform's own parent.
                            if (onProductsRelativePosDic[onProDto.gUID].name == "Main Camera")
                            {
                                temp3dObj.transform.parent = Camera.main.transform.parent;

                                if (temp3dObj != null)
                                {
                                    // Deeper items are restored before this item's own position is
                                    // read.
                                    recordOnProductsRelativePos(temp3dObj, isRecord, isRotate);
                                }
                            }
                            else
                            {
                                temp3dObj.transform.parent = onProductsRelativePosDic[onProDto.gUID].parent;

                                if (temp3dObj != null)
                                {
                                    recordOnProductsRelativePos(temp3dObj, isRecord, isRotate);
                                }
                            }

                            // Local position under the restored parent is what the 2D position and
                            // coordinate are derived from, 3D x and z times exceptNum.
                            Vector3 local = temp3dObj.transform.localPosition;

                            GameObject temp2dObj = ShareMethods.GetProductGObj(onProDto.gUID);
                            RoomProductDto tempDto = ShareMethods.GetProductDataByGUID(onProDto.gUID);
                            if (temp2dObj != null)
                            {
                                Products cPro = CSencesController.Instance.fnGetProducts(onProDto.productID);
                                if (cPro.proSort == ProduceSortList.defaultShiPinID)
                                {
                                    // Drawing depth is -7 for defaultShiPinID items and -6 for the
                                    // rest.
                                    temp2dObj.transform.localPosition = new Vector3(local.x * ShareMethods.exceptNum,
                                        local.z * ShareMethods.exceptNum, -7);
                                }
                                else
                                {
                                    temp2dObj.transform.localPosition = new Vector3(local.x * ShareMethods.exceptNum,
                                        local.z * ShareMethods.exceptNum, -6);
                                }

                            }
                            if (tempDto != null)
                            {
                                tempDto.coordinate = local.x * ShareMethods.exceptNum + "_" + local.z * ShareMethods.exceptNum;
                            }

                            if (isRotate && temp2dObj != null)
                            {
                                // The object's own rotation is folded into its model child and
                                // then zeroed; the 2D angle is the negated child yaw minus 180,
                                // the inverse of the 180 minus angle used for 3D children.
                                temp3dObj.transform.GetChild(0).localEulerAngles += temp3dObj.transform.localEulerAngles;
                                temp3dObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                                temp2dObj.transform.localEulerAngles = new Vector3(0, 0, -temp3dObj.transform.GetChild(0).localEulerAngles.y - 180);

                                if (tempDto != null)
                                {
                                    tempDto.angle = temp2dObj.transform.localEulerAngles.z;
                                }
                            }
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("recordOnProductsRelativePos end");
    }


    /// <summary>
    /// 2D version of the stacking walk: record mode reparents each live stacked 2D object under the
    /// dragged product's 2D object and notes it in onProductsRelativePosInDrag2DDic; restore mode
    /// puts it back under that transform's parent and, when rotating, copies the new angle and
    /// position into the DTO and the 3D object. Both modes recurse through OnProductsGUID.
    /// </summary>
    public void recordOnProductsRelativePosInDrag2D(RoomProductDto cDragDtoData,bool isRecord,bool isRotate)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("recordOnProductsRelativePosInDrag2D start");
        if (cDragDtoData == null)
        {
            return;
        }

        GameObject dragObj = ShareMethods.GetProductGObj(cDragDtoData.gUID);

        // Nothing happens unless the dragged product's 2D object exists and its list is longer
        // than 5 characters.
        if (dragObj != null && cDragDtoData != null && cDragDtoData.OnProductsGUID != null && cDragDtoData.OnProductsGUID.Length > 5)
        {
            string[] onProductsArray = cDragDtoData.OnProductsGUID.Split(',');
            for (int i = 0; i < onProductsArray.Length; i++)
            {
                RoomProductDto onProDto = ShareMethods.GetProductDataByGUID(onProductsArray[i]);
                if (onProDto != null && onProDto.DeleteStatus == 0)
                {
                    GameObject tempProTemp = null;
                    // The stacked object is found through GetProductGObj first and by
                    // GameObject.Find with the GUID as name second.
                    if (ShareMethods.GetProductGObj(onProDto.gUID) != null)
                    {
                        tempProTemp = ShareMethods.GetProductGObj(onProDto.gUID);
                    }
                    else if (GameObject.Find(onProDto.gUID) != null)
                    {
                        tempProTemp = GameObject.Find(onProDto.gUID);
                    }
                    if (tempProTemp != null)
                    {
                        if (isRecord)
                        {
                            if (!onProductsRelativePosInDrag2DDic.ContainsKey(onProDto.gUID))
                            {
                                onProductsRelativePosInDrag2DDic.Add(onProDto.gUID, dragObj.transform);
                                tempProTemp.transform.parent = dragObj.transform;

                                // Recursion passes the stacked DTO, so deeper items attach to that
                                // item's own 2D object.
                                recordOnProductsRelativePosInDrag2D(onProDto, isRecord, isRotate);
                            }
                        }
                        else
                        {
                            if (onProductsRelativePosInDrag2DDic.ContainsKey(onProDto.gUID) && onProductsRelativePosInDrag2DDic[onProDto.gUID] != null && onProductsRelativePosInDrag2DDic[onProDto.gUID].parent != null)
                            {
                                // Restoring needs the recorded transform and its parent to still
                                // exist; otherwise the item keeps its current parent.
                                tempProTemp.transform.parent = onProductsRelativePosInDrag2DDic[onProDto.gUID].parent;
                                if (isRotate)
                                {
                                    // The new angle is the item's local Z angle under the restored
                                    // parent.
                                    onProDto.angle = tempProTemp.transform.localEulerAngles.z;
                                    GameObject get3DObj = ShareMethods.GetProduct3DGObj(onProDto.gUID);
                                    if (get3DObj != null)
                                    {
                                        // The 3D model faces 180 minus the 2D angle, and the 3D
                                        // position is the 2D position over exceptNum with the
                                        // height kept.
                                        get3DObj.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 180 - tempProTemp.transform.localEulerAngles.z, 0));
                                        get3DObj.transform.localPosition
                                        = new Vector3(tempProTemp.transform.localPosition.x / ShareMethods.exceptNum, get3DObj.transform.localPosition.y, tempProTemp.transform.localPosition.y / ShareMethods.exceptNum);
                                    }

                                    onProDto.coordinate = tempProTemp.transform.localPosition.x + "_" + tempProTemp.transform.localPosition.y;
                                }

                                recordOnProductsRelativePosInDrag2D(onProDto, isRecord, isRotate);
                            }
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("recordOnProductsRelativePosInDrag2D end");
    }

    /// <summary>
    /// Adds or removes one GUID in a comma-separated list and returns the rebuilt string. Adding
    /// skips a GUID already present; removing takes out the first exact match only. Examples: "a,b"
    /// plus "c" gives "a,b,c", "a,b" minus "a" gives "b", null plus "x" gives "x", and an emptied
    /// list gives an empty string.
    /// </summary>
    public string getOnProductsGUIDStr(string onProducts,string cguid,bool isAdd)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getOnProductsGUIDStr start");
        string retunValue = string.Empty;
        string [] stringArray;
        List<string> stringList = new List<string>();
        // A string without a comma is a single entry; null or empty gives an empty list.
        if(onProducts != null && onProducts.Contains(","))
        {
            stringArray = onProducts.Split(',');
            stringList = new List<string>(stringArray);
        }
        else if(onProducts != string.Empty && onProducts != null){
            stringList.Add(onProducts);
        }
        if(isAdd){
            if (!stringList.Contains(cguid))
            {
                stringList.Add(cguid);
            }
        }
        else{
            stringList.Remove(cguid);
        }

        // Entries are joined with a comma between them and none at the ends.
        if(stringList.Count > 0){
            for(int i = 0; i < stringList.Count ; i++)
            {
                if (i == 0)
                {
                    retunValue += stringList[i];
                }
                else
                {
                    retunValue += "," + stringList[i];
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getOnProductsGUIDStr end");

        return retunValue;
    }

    /// <summary>
    /// Gives a product's footprint length and width. With a FurnitureInfo3D in the object or its
    /// children they come from the DTO realSize over exceptNum and furnitureScale; otherwise they
    /// are measured on x and z from the bounds of the children's renderers or colliders.
    /// </summary>
    public void GetProBoxcolliderMinAndMaxPoint(GameObject proObj,out float length,out float width)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProBoxcolliderMinAndMaxPoint start");
        length = 0;
        width = 0;

        // GetComponentInChildren also checks the object itself first.
        FurnitureInfo3D fur3d = proObj.GetComponentInChildren<FurnitureInfo3D>();

        if (fur3d != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProBoxcolliderMinAndMaxPoint 1");
            length = float.Parse(fur3d.GetMyProductDto().realSize.Split('_')[0]) / ShareMethods.exceptNum / ShareMethods.furnitureScale;

            width = float.Parse(fur3d.GetMyProductDto().realSize.Split('_')[1]) / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProBoxcolliderMinAndMaxPoint 2");
            float minx = 0;
            float maxx = 0;
            float minz = 0;
            float maxz = 0;

            // length and width are overwritten for each direct child, so the last child decides
            // the result.
            for (int k = 0; k < proObj.transform.childCount; k++)
            {
                GameObject Floor = proObj.transform.GetChild(k).gameObject;
                if (Floor.transform.childCount > 0)//找到墙
                {
                    bool isFirst = true;
                    for (int i = 0; i < Floor.transform.childCount; i++)
                    {
                        // The first child with a Renderer, or failing that a Collider, seeds the
                        // bounds; later children widen them only through their Colliders.
                        if (isFirst && Floor .transform.GetChild(i).GetComponent<Renderer>() != null)
                        {
                            isFirst = false;
                            minx = Floor.transform.GetChild(i).GetComponent<Renderer>().bounds.min.x;
                            maxx = Floor.transform.GetChild(i).GetComponent<Renderer>().bounds.max.x;
                            minz = Floor.transform.GetChild(i).GetComponent<Renderer>().bounds.min.z;
                            maxz = Floor.transform.GetChild(i).GetComponent<Renderer>().bounds.max.z;
                        }
                        else if (isFirst && Floor.transform.GetChild(i).GetComponent<Collider>() != null)
                        {
                            isFirst = false;
                            minx = Floor.transform.GetChild(i).GetComponent<Collider>().bounds.min.x;
                            maxx = Floor.transform.GetChild(i).GetComponent<Collider>().bounds.max.x;
                            minz = Floor.transform.GetChild(i).GetComponent<Collider>().bounds.min.z;
                            maxz = Floor.transform.GetChild(i).GetComponent<Collider>().bounds.max.z;
                        }
                        else if (Floor.transform.GetChild(i).GetComponent<Collider>() != null)
                        {
                            if (minx > Floor.transform.GetChild(i).GetComponent<Collider>().bounds.min.x)
                            {
                                minx = Floor.transform.GetChild(i).GetComponent<Collider>().bounds.min.x;
                            }
                            if (minz > Floor.transform.GetChild(i).GetComponent<Collider>().bounds.min.z)
                            {
                                minz = Floor.transform.GetChild(i).GetComponent<Collider>().bounds.min.z;
                            }
                            if (maxx < Floor.transform.GetChild(i).GetComponent<Collider>().bounds.max.x)
                            {
                                maxx = Floor.transform.GetChild(i).GetComponent<Collider>().bounds.max.x;
                            }
                            if (maxz < Floor.transform.GetChild(i).GetComponent<Collider>().bounds.max.z)
                            {
                                maxz = Floor.transform.GetChild(i).GetComponent<Collider>().bounds.max.z;
                            }
                        }
                    }

                    length = maxx - minx;
                    width = maxz - minz;
                }
                else
                {//只有墙壁 窗户
                    // A child without children is measured by its own Collider.
                    length = Floor.transform.GetComponent<Collider>().bounds.max.x - Floor.transform.GetComponent<Collider>().bounds.min.x;
                    width = Floor.transform.GetComponent<Collider>().bounds.max.z - Floor.transform.GetComponent<Collider>().bounds.min.z;
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProBoxcolliderMinAndMaxPoint end");
    }

    /// <summary>
    /// Tests the dragged product against every live product outside the listed categories and
    /// reports whether any overlaps. In 2D it compares centers with half the summed sizes on each
    /// axis, ignoring rotation; in 3D it uses SetAdsorption's rotated footprints. overLapObjs holds
    /// every overlap and overlapObj the last one in list order.
    /// </summary>
    public bool isOverLapProduct(GameObject currDragObj,float length,float width,out RoomProductDto overlapObj,out List<RoomProductDto> overLapObjs)
    {
        bool isOverLap = false;
        overlapObj = null;
        // overLapObjs is always a new list, empty when nothing overlaps.
        overLapObjs = new List<RoomProductDto>();
        FurnitureInfo3D dragFur3DInfo = currDragObj.GetComponentInChildren<FurnitureInfo3D>();

        if (currDragObj != null)
        {
            foreach (RoomProductDto dto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (dto == null || dto.DeleteStatus == 1)
                    continue;
                //不是墙上的物品
                if (dto.DeleteStatus == 0 && dto.categoryID != 7333 && dto.categoryID != 3305 && 
                    dto.categoryID != 3310 && dto.categoryID != 7050 && dto.categoryID != 7110
                    && dto.categoryID != 7115 && dto.categoryID != 7120 && dto.categoryID != 7125
                    && dto.categoryID != 7130 && dto.categoryID != 7396)
                {
                    // The 3D object is the default candidate for the size and position tests.
                    GameObject _2dObj = ShareMethods.GetProduct3DGObj(dto.gUID);

                    // In 2D the 2D object replaces it.
                    if (!ShareMethods.is3D)
                    {
                        _2dObj = ShareMethods.GetProductGObj(dto.gUID);
                    }

                    if (_2dObj == null)
                    {
                        continue;
                    }

                    // Hidden objects and the dragged product itself are never compared.
                    if (_2dObj != null && _2dObj.activeSelf&& dto.gUID != dragFur3DInfo.GetMyProductDto().gUID)
                    {
                        float cLength = 0;
                        float cWidth = 0;
                        GetProBoxcolliderMinAndMaxPoint(_2dObj, out cLength, out cWidth);

                        // GetProBoxcolliderMinAndMaxPoint returns 3D units; multiplying by
                        // exceptNum and furnitureScale brings the size back to realSize units in
                        // 2D.
                        if (!ShareMethods.is3D)
                        {
                            cLength = cLength * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            cWidth = cWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        }

                        if (!ShareMethods.is3D)
                        {
                            Vector3 local = currDragObj.transform.localPosition - _2dObj.transform.localPosition;

                            // Half the summed sizes over furnitureScale, in plan units: centers
                            // closer than that on both x and y overlap, so edges that only touch
                            // do not count.
                            float lengthMaxDis = (length + cLength) / 2 / ShareMethods.furnitureScale;
                            float widthMaxDis = (width + cWidth) / 2 / ShareMethods.furnitureScale;

                            if (Mathf.Abs(local.x) < Mathf.Abs(lengthMaxDis) && Mathf.Abs(local.y) < Mathf.Abs(widthMaxDis))
                            {
                                overlapObj = dto;
                                if (!overLapObjs.Contains(overlapObj))
                                {
                                    overLapObjs.Add(overlapObj);
                                }
                                isOverLap = true;
                            }
                        }
                        else
                        {
                            // In 3D the DTOs' rotated, padded footprints decide.
                            if (SetAdsorption(dragFur3DInfo.GetMyProductDto(), dto))
                            {
                                overlapObj = dto;
                                if (!overLapObjs.Contains(overlapObj))
                                {
                                    overLapObjs.Add(overlapObj);
                                }
                                isOverLap = true;
                            }
                        }
                    }
                }
            }
        }

        return isOverLap;
    }

    /// <summary>
    /// Makes the product's GUID, its 2D object name, a member of the one room that contains its 2D
    /// position: it is removed from every room first, then added to the first non-deleted room
    /// whose wall polygon holds the point. A point in no room leaves it in none.
    /// </summary>
    public void SetProductInRoom(GameObject _2dObj)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom begin");
        if (_2dObj != null)
        {
            //先 remove 
            foreach (RoomDto dto in ShareMethods.currentProgramData.RoomList)
            {
                // Removal goes through every room, deleted or not, so no stale membership
                // survives.
                if ((dto.RoomProductDtoGUIDList != null) && (dto.RoomProductDtoGUIDList.Count > 0) && dto.RoomProductDtoGUIDList.Contains(_2dObj.name))
                {
                    dto.RoomProductDtoGUIDList.Remove(_2dObj.name);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom delete from old room");

            //再 add
            Vector2 cObjV2 = new Vector2(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y);

            foreach (RoomDto dto in ShareMethods.currentProgramData.RoomList)
            {
                if (dto.DeleteStatus == 1)
                    continue;
                // TriangleInPolygonOuter returning false is the inside case; the break means at
                // most one room receives the product.
                if (!ShareMethods.TriangleInPolygonOuter(dto.WallGUIDList, cObjV2))
                {//在包围圈内
                    if (dto.RoomProductDtoGUIDList == null)
                    {
                        // A room without a list gets one created here.
                        dto.RoomProductDtoGUIDList = new List<string>();
                    }
                    if (!dto.RoomProductDtoGUIDList.Contains(_2dObj.name))
                    {
                        dto.RoomProductDtoGUIDList.Add(_2dObj.name);
                    }
                    break;
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom add to new room");
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom end");


    }
    /// <summary>
    /// Same removal as SetProductInRoom, then adds the name to the room given by roomGUID; an
    /// unknown GUID leaves the product in no room.
    /// </summary>
    public void SetProductInRoomByGUID(string _2dObjName, string roomGUID)
    {
        //先 remove 
        if (_2dObjName != null)
        {

            foreach (RoomDto dto in ShareMethods.currentProgramData.RoomList)
            {
                if ((dto.RoomProductDtoGUIDList != null) && (dto.RoomProductDtoGUIDList.Count > 0) && dto.RoomProductDtoGUIDList.Contains(_2dObjName))
                {
                    dto.RoomProductDtoGUIDList.Remove(_2dObjName);
                }
            }


            //再 add
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
            if (roomDto != null && !roomDto.RoomProductDtoGUIDList.Contains(_2dObjName))
            {
                roomDto.RoomProductDtoGUIDList.Add(_2dObjName);
            }
        }

    }
    /// <summary>
    /// Appends every live product stacked on the given one, depth first, to onCurrentProducts. The
    /// list is never cleared here, so callers reset it first, as EndRotateProduct does.
    /// </summary>
    public void getOnCurrentProducts(RoomProductDto cDragDtoData)
    {
        GameObject dragObj = ShareMethods.GetProductGObj(cDragDtoData.gUID);

        if (dragObj != null && cDragDtoData != null && cDragDtoData.OnProductsGUID != null && cDragDtoData.OnProductsGUID.Length > 5)
        {
            string[] onProductsArray = cDragDtoData.OnProductsGUID.Split(',');
            for (int i = 0; i < onProductsArray.Length; i++)
            {
                RoomProductDto onProDto = ShareMethods.GetProductDataByGUID(onProductsArray[i]);
                if (onProDto != null && onProDto.DeleteStatus == 0)
                {
                    onCurrentProducts.Add(onProDto);
                    getOnCurrentProducts(onProDto);
                }
            }
        }
    }
	//开始旋转
	public void BeginRotateProduct(GameObject proObj)
	{
		// Starts a rotation: stacked 2D items are reparented under the rotating object so they
		// turn with it. The object must carry a FurnitureInfo3D with a product DTO.
		if (proObj == null) {
			return;
		}
		FurnitureInfo3D _fur3DInfo = proObj.GetComponent<FurnitureInfo3D> ();
		recordOnProductsRelativePosInDrag2D(_fur3DInfo.GetMyProductDto(), true, true);
	}
    /// <summary>
    /// rotate houseGroup or product
    /// </summary>
    /// <param name="proObj"></param>
    public void EndRotateProduct(GameObject proObj,bool isInsertUndoAndRedo)
    {
        // Finishes a rotation begun by BeginRotateProduct. Only products (myType 0) and only when
        // isInsertUndoAndRedo is set are handled: a grouped product records a RotationGroup undo
        // in 2D and stores the group node's angle; a lone product records RotationFurniture with
        // its stacked items and bedding, then saves its angle and writes the stacked items back.
        if (proObj == null)
        {
            return;
        }

        FurnitureInfo3D _fur3DInfo = proObj.GetComponent<FurnitureInfo3D>();

        if (isInsertUndoAndRedo)
        {
            if (_fur3DInfo != null && _fur3DInfo.myType == 0)
            {
                RoomProductDto _endProductDto = _fur3DInfo.GetMyProductDto();

                if (_endProductDto != null)
                {
                    HouseGroupProduct tempProductGroup = null;
                    HouseGroupProduct tempLevel1Group = null;

                    if (_endProductDto != null)
                    {
                        // GetProductInGroupAndLevel1Group gives the product's direct group and its
                        // top-level group; only the top-level one is used.
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_endProductDto.gUID, out tempProductGroup, out tempLevel1Group);
                    }

                    if (tempLevel1Group != null)
                    {
                        // In 3D a grouped product's rotation records nothing.
                        if (!ShareMethods.is3D)
                        {
                            GameObject groupObj2 = ShareMethods.shareMethods.getGroupNodeObjIn2D(tempLevel1Group.GUID);

                            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.RotationGroup, null, null, null, null,
                              null, null, null, null, null, null, null, null, null, null,
                              null, null, null, null, null, tempLevel1Group, null, null);

                            // The undo entry is inserted while tempLevel1Group.angel still holds
                            // the value from before this rotation.
                            tempLevel1Group.angel = groupObj2.transform.localEulerAngles.z;
                          
                        }
                    }
                    else if (_fur3DInfo != null && _fur3DInfo.myType == 0)//product
                    {
                        // A fresh list keeps earlier rotations' items out of this undo entry.
                        onCurrentProducts = new List<RoomProductDto>();
                        getOnCurrentProducts(_endProductDto);//获得上面的货物 
                        if (onCurrentProducts != null && onCurrentProducts.Count > 0)
                        {
                            // This first restore runs without rotation, before the undo entry is
                            // inserted; the second restore after the angle is saved runs with
                            // rotation and writes the stacked items' angles and coordinates. Both
                            // work because the dictionary is cleared only at the end.
                            recordOnProductsRelativePosInDrag2D(_endProductDto, false, false);
                        }

                        RoomProductDto cBeddingDto = null;
                        // A bedding link shorter than 6 characters counts as none.
                        if (_endProductDto.BeddingGUID != null && _endProductDto.BeddingGUID.Length > 5)
                        {
                            cBeddingDto = ShareMethods.GetProductDataByGUID(_endProductDto.BeddingGUID);
                        }

                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.RotationFurniture, null, null, null, _endProductDto, null, null, null, null,
                            null, null, null, null, null, null, onCurrentProducts, null, null, null, cBeddingDto, null, null, null);
                        _endProductDto.angle = proObj.transform.localEulerAngles.z;
                        recordOnProductsRelativePosInDrag2D(_endProductDto, false, true);
                    }
                }
            }

            // The drag dictionary is cleared only on this undo-recording path.
            onProductsRelativePosInDrag2DDic.Clear();
        }
    }


    public void fnStopDownloadSheel()
    {
        // Stops only the coroutines started on this component.
        StopAllCoroutines();
    }

    public void SplitGroupClick()
    {
        // On iPad, Windows and MacOS a confirmation alert is shown when the platform is iOS or the
        // device is a desktop; an iPad device type on another platform, and every other device,
        // splits at once.
        if(ShareMethods.curDeviceType == MyDeviceType.iPad  || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS )
        {
            if (ShareMethods.CheckPlatformIsiOS() || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS)
            {
                CSencesController.Instance.fnSplitGroupAlert();
            }
            else
            {
                SplitGroup();
            }
        }
        else
        {
            SplitGroup();
        }
    }

	/// <summary>
	/// Dissolves the top-level group holding the selected 2D product: records an undo entry with
	/// the group and its subgroups, deletes the group data, moves each child under houseAnchor and
	/// writes its coordinate, angle and flip into its DTO or subgroup, resets its 3D twin and hides
	/// the group node.
	/// </summary>
	public void SplitGroup()
	{
        // Needs a selected object; a product in no group ends the method after the lookup.
        if (DrawLineTo2D.current.currentDrawLine2DProductObj == null)
        {
            return;
        }
        HouseGroupProduct tempProductGroup = null;
        HouseGroupProduct tempLevel1Group = null;
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(DrawLineTo2D.current.currentDrawLine2DProductObj.name, out tempProductGroup, out tempLevel1Group);

        GameObject _2dObj = DrawLineTo2D.current.currentDrawLine2DProductObj;

        if (tempLevel1Group == null)
        {
            return;
        }
        if (_2dObj != null)
        {
            // The selection is cleared and the group's objects recolored white before the group is
            // taken apart.
            DrawLineTo2D.current.currentDrawLine2DProductObj = null;
            DrawLineTo2D.current.setGroupObjsColor(_2dObj, Color.white);
        }

		List<HouseGroupProduct> currentGroupSubGroups = ShareMethods.shareMethods.GetGroupSubGroups(tempLevel1Group);

        // Undo is recorded while the group and its subgroups still exist, before deleteGroup
        // removes them.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.SplitGroup,null,null,null,null,null,null,null,null,null,
            null,null,null,null,null,null,null,null,null,null,tempLevel1Group,null, currentGroupSubGroups);


        ShareMethods.shareMethods.deleteGroup(tempLevel1Group);

        // The 2D group node is still found after deleteGroup; without it the method stops with the
        // data already deleted.
        GameObject parentObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(tempLevel1Group.GUID);

		if (parentObj == null) {
			return;
		}

        // Children are walked backwards because reparenting takes each one out of parentObj, which
        // would shift the indices of a forward loop.
        for (int i = parentObj.transform.childCount - 1; i >= 0; i--)
        {
            GameObject newProduct = parentObj.transform.GetChild(i).gameObject;
            newProduct.transform.parent = GlobalObject.houseAnchor.transform;
            RoomProductDto dto = ShareMethods.GetProductDataByGUID(newProduct.name);
            
            if (dto != null)
            {
                dto.GroupGUID = string.Empty;
                // Here coordinate has three parts, x_y_z, unlike the two-part form written
                // elsewhere in this class.
                dto.coordinate = newProduct.transform.localPosition.x + "_" + newProduct.transform.localPosition.y + "_" + newProduct.transform.localPosition.z;
                dto.angle = newProduct.transform.localEulerAngles.z;

                // FlipStatus encodes the signs of x and y scale: 00 for both positive, 01 for
                // negative y, 10 for negative x, 11 for both negative. A zero on either axis
                // leaves the status as it was; scale (-1, 1) gives 10.
                if (newProduct.transform.localScale.x > 0)
                {
                    if (newProduct.transform.localScale.y > 0)
                    {
                        dto.FlipStatus = "00";
                    }
                    else if (newProduct.transform.localScale.y < 0)
                    {
                        dto.FlipStatus = "01";
                    }
                }
                else if (newProduct.transform.localScale.x < 0)
                {
                    if (newProduct.transform.localScale.y < 0)
                    {
                        dto.FlipStatus = "11";
                    }
                    else if (newProduct.transform.localScale.y > 0)
                    {
                        dto.FlipStatus = "10";
                    }
                }

                // Scale is reset to 1 and MirrorOverturn reapplies the flip, so the mirror comes
                // from FlipStatus rather than a negative scale left by the group.
                newProduct.transform.localScale = new Vector3(1, 1, 1);
                //导入物品创建支持镜面翻转：
                ChangeProduct.Instance.MirrorOverturn(dto.FlipStatus, newProduct, false, false);

                if (ShareMethods.GetProduct3DGObj(dto.gUID) != null)
                {
                    GameObject pro3D = ShareMethods.GetProduct3DGObj(dto.gUID);

                    pro3D.transform.parent = GlobalObject.furniturePanel.transform;

                    // Wall-mounted items, wallGUID longer than 5, are reset only when the GUID
                    // contains Floor or Ceil; other wall items keep their 3D transform.
                    if (dto.wallGUID != null && dto.wallGUID.Length > 5)//是墙上的物品
                    {
                        if (dto.wallGUID.Contains("Floor") || dto.wallGUID.Contains("Ceil"))//地板  天花板图片必须恢复原比例
                        {
                            pro3D.transform.localScale = new Vector3(1,1,1);
                            pro3D.transform.transform.localEulerAngles = new Vector3(0,0,0);

                            if (pro3D.transform.childCount > 0)
                            {
                                pro3D.transform.GetChild(0).localEulerAngles = new Vector3(0, -(float)dto.angle + 180, 0);
                                ChangeProduct.Instance.MirrorOverturn(dto.FlipStatus, pro3D, true, false);
                            }

                        }
                    }
                    else
                    {
                        pro3D.transform.localScale = new Vector3(1, 1, 1);
                        pro3D.transform.transform.localEulerAngles = new Vector3(0, 0, 0);

                        if (pro3D.transform.childCount > 0)
                        {
							// The model child faces 180 minus the angle, the same mapping used by
							// the 3D sync elsewhere.
							pro3D.transform.GetChild(0).localEulerAngles = new Vector3(0, -(float)dto.angle + 180, 0);
                            ChangeProduct.Instance.MirrorOverturn(dto.FlipStatus, pro3D, true, false);
                        }
                    }
                }
            }
            else if (ShareMethods.shareMethods.GetHouseGroupProductByGUID(newProduct.name) != null)
            {
                // A child that is itself a subgroup gets the same coordinate, angle and flip
                // treatment on its HouseGroupProduct.
                HouseGroupProduct curGroup = ShareMethods.shareMethods.GetHouseGroupProductByGUID(newProduct.name);
                if (curGroup != null)
                {
                    curGroup.coordinate = newProduct.transform.localPosition.x + "_" + newProduct.transform.localPosition.y + "_" + newProduct.transform.localPosition.z;
                    curGroup.angel = newProduct.transform.localEulerAngles.z;


                    if (newProduct.transform.localScale.x > 0)
                    {
                        if (newProduct.transform.localScale.y > 0)
                        {
                            curGroup.FlipStatus = "00";
                        }
                        else if (newProduct.transform.localScale.y < 0)
                        {
                            curGroup.FlipStatus = "01";
                        }
                    }
                    else if (newProduct.transform.localScale.x < 0)
                    {
                        if (newProduct.transform.localScale.y < 0)
                        {
                            curGroup.FlipStatus = "11";
                        }
                        else if (newProduct.transform.localScale.y > 0)
                        {
                            curGroup.FlipStatus = "10";
                        }
                    }

                    newProduct.transform.localScale = new Vector3(1, 1, 1);
                    //导入物品创建支持镜面翻转：
                    ChangeProduct.Instance.MirrorOverturn(curGroup.FlipStatus, newProduct, false, true);

                    // The subgroup's 3D node is moved under furniturePanel, keeping its world
                    // pose.
                    if (ShareMethods.shareMethods.getGroupNodeObjIn3D(curGroup.GUID) != null)
                    {
                        GameObject pro3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(curGroup.GUID);
                        pro3D.transform.parent = GlobalObject.furniturePanel.transform;
                    }
                }
            }
        }

        // The emptied group node is hidden, not destroyed.
        parentObj.SetActive(false);
		if (GlobalObject.groupDeleteBtn.activeSelf) {
			GlobalObject.groupDeleteBtn.SetActive (false);
		}
	}


    /// <summary>
    /// Lays the items of yiziMultipleAry along a circular arc on one side of a main item centered
    /// at zhuozix, zhuoziy. createAroundLocation picks the side: 1 the +y side and 2 the -y side,
    /// arcing across the main length, 3 the -x side and 4 the +x side, arcing across the width.
    /// value sets how much of the arc angle is used, so smaller values give a larger radius and a
    /// flatter row. Nothing happens with fewer than two items.
    /// </summary>
    public void changeAroundyiziRotationwithnew(double zhuozix, double zhuoziy, int length, int width, int value, RoomProductDto aroundFurniture, float yispace, float zhuoyispace
        , int createAroundLocation, List<RoomProductDto> yiziMultipleAry )
    {
        // length and width arrive in realSize units and are divided by furnitureScale into plan
        // units.
        double fur_length = length / ShareMethods.furnitureScale;//桌子长度的1半
        double fur_width = width / ShareMethods.furnitureScale;//桌子宽度的一半
        Vector2 cmainCenter = new Vector2((float)zhuozix, (float)zhuoziy);
        //目标货物
        string[] nameParam = aroundFurniture.realSize.Split('_');

        double chair_length = Convert.ToDouble(nameParam[0]) / ShareMethods.furnitureScale;//椅子长度的一半 1/2
        double chair_width = Convert.ToDouble(nameParam[1]) / ShareMethods.furnitureScale;//椅子宽度的一半

        // The list size only gates the layout; the spacing below uses a count worked out from the
        // arc.
        int yiziNewNumer = yiziMultipleAry.Count;

        if (yiziNewNumer > 1)
        {
            float mainLength = (float)fur_length;
            float mainWidth = (float)fur_width;

            float lengthSub = (float)chair_length;
            float widthSub = (float)chair_width;
            //两个大小一样的 weight and height
            float AOB = 0f;
            float R = 0f;
            float yuanxinToYiziDistance = 0f;

           
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {//上 下
                // R is the radius of the circle whose chord is the main length and whose sagitta
                // is half the main width: ((L/2)^2 + (W/2)^2) / (2 * W/2) = (L^2 + W^2) / 4W. With
                // L 200 and W 100, R is 125.
                R = (mainLength * mainLength + mainWidth * mainWidth) / (mainWidth * 4f);

                // The arc is drawn at R plus the item gap, less half the item width; with a gap of
                // 20 and an item width of 40 that is 125 again.
                yuanxinToYiziDistance = R + zhuoyispace - widthSub / 2f;

                // Arc length is the chord's central angle 2 asin(L / 2R) times that radius: 2
                // asin(0.8) is about 1.855, giving about 231.8, then less one item length of 40
                // gives about 191.8.
                AOB = 2 * Mathf.Asin(0.5f * mainLength / R) * yuanxinToYiziDistance;

                AOB -= lengthSub;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {//左 右
                // For the left and right sides the roles of length and width swap.
                R = (mainLength * mainLength + mainWidth * mainWidth) / (mainLength * 4f);

                yuanxinToYiziDistance = R + zhuoyispace - widthSub / 2f;

                AOB = 2 * Mathf.Asin(0.5f * mainWidth / R) * yuanxinToYiziDistance;///弧长 ， 弧度* 半径            

                AOB -= lengthSub;
            }

            //根据弧长 计算应该有多少个椅子
            yiziNewNumer = (int)Mathf.Round(AOB / (yispace + lengthSub)) + 1;
            // The count above is the arc over one item plus spacing, rounded, plus one: 191.8 over
            // (10 + 40) rounds to 4, so 5. This line refits the arc to exactly that many, 5 * 50 -
            // 10, and the step below takes one more length off, giving 200. The loop still places
            // every list item, while the spacing uses this count.
            AOB = yiziNewNumer * (yispace + lengthSub) - yispace;
          
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                AOB -= lengthSub;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                AOB -= lengthSub;
            }

            // A small 0.001 is taken off the full angle before scaling by value.
            float everySegmentDistance = 0.001f;

            float OAB = 0;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
				//桌子长宽  ，  椅子间距  圆弧长度   每段圆弧长度
				OAB = 2 * Mathf.Asin(0.5f * mainLength / R);
			
			}
			else if (createAroundLocation == 3 || createAroundLocation == 4)
			{
				OAB = 2 * Mathf.Asin(0.5f * mainWidth / R);
               
			}
            
            float everySegmentRotation = 0;
            // value 1 uses a hundredth of the angle and any other value that many tenths; value 10
            // in the example gives about 1.854 radians.
            if (value == 1)
            {
                everySegmentRotation = (0.1f * (OAB - everySegmentDistance) / 10);
            }
            else
            {
                everySegmentRotation = (value * (OAB - everySegmentDistance) / 10);
            }

            // moveZ is the radius at which the arc length AOB spans that angle: 200 / 1.854 is
            // about 107.9. sepRotation splits the angle evenly, about 0.463 between 5 items.
            float moveZ = AOB / everySegmentRotation;

            float sepRotation = (everySegmentRotation / (yiziNewNumer - 1));

            float pointX = cmainCenter.x;//another pos
            // The circle's center is placed so the middle of the arc lies half the main width,
            // half the item width and the gap away from the main center.
            float pointY = cmainCenter.y + moveZ - mainWidth / 2f - widthSub / 2f - zhuoyispace;

            for (int i = 0; i < yiziMultipleAry.Count; i++)
            {
                RoomProductDto _2dDto = yiziMultipleAry[i];

                GameObject _2dObj = ShareMethods.GetProductGObj(_2dDto.gUID);
                RoomProductDto _2dData = null;

                if (_2dObj.GetComponent<FurnitureInfo3D>() == null)
                {
                    _2dData = ShareMethods.GetProductDataByGUID(_2dDto.gUID);
                }
                else
                {
                    _2dData = _2dObj.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                }

                Transform cParent = _2dObj.transform.parent;

                // Each item is moved under houseAnchor so its local position is set in the same
                // space as the main center, then returned to its parent, which keeps the new world
                // pose.
                _2dObj.transform.parent = GlobalObject.houseAnchor.transform;

                switch (createAroundLocation)
                {
                    case 1:
                        // Item i sits at angle t, half the sweep minus i steps, so the items run
                        // from one end of the arc to the other at (pointX - moveZ sin t, pointY -
                        // moveZ cos t). Case 1 then mirrors y about the main center onto the other
                        // side.
                        float _2poinX1 = pointX - moveZ * Mathf.Sin(everySegmentRotation / 2 - sepRotation * i);
                        float _2poinY1 = pointY - moveZ * Mathf.Cos(Mathf.Abs(everySegmentRotation / 2 - sepRotation * i));

                        _2poinY1 = cmainCenter.y * 2 - _2poinY1;
                        // Angles are turned into degrees with a pi of 3.14159293, and the item is
                        // rotated to 360 minus that.
                        float zAngle1 = (-everySegmentRotation / 2 + sepRotation * i) / 3.14159293f * 180;
                        _2dObj.transform.localPosition = new Vector3(_2poinX1, _2poinY1, _2dObj.transform.localPosition.z);
                        _2dObj.transform.localEulerAngles = new Vector3(0, 0, 360 - zAngle1);

                        break;
                    // Case 2 keeps the unmirrored position and adds a half turn to the facing.
                    case 2:
                        float _2poinX2 = pointX - moveZ * Mathf.Sin(everySegmentRotation / 2 - sepRotation * i);
                        float _2poinY2 = pointY - moveZ * Mathf.Cos(Mathf.Abs(everySegmentRotation / 2 - sepRotation * i));

                        float zAngle2 = (everySegmentRotation / 2 - sepRotation * i + 3.14159293f) / 3.14159293f * 180;
                        _2dObj.transform.localPosition = new Vector3(_2poinX2, _2poinY2, _2dObj.transform.localPosition.z);
                        _2dObj.transform.localEulerAngles = new Vector3(0, 0, 360 - zAngle2);

                        break;
                    case 3:
                        // Cases 3 and 4 move the circle's center along x instead and swap sin and
                        // cos; case 4 mirrors x about the main center.
                        pointX = cmainCenter.x + moveZ - mainLength / 2f - lengthSub / 2f - zhuoyispace;
                        pointY = cmainCenter.y;

                        float _2poinX3 = pointX - moveZ * Mathf.Cos(Mathf.Abs(everySegmentRotation / 2 - sepRotation * i));
                        float _2poinY3 = pointY - moveZ * Mathf.Sin(everySegmentRotation / 2 - sepRotation * i);
                        //逆时针计算 +90
                        float zAngle3 = (-everySegmentRotation / 2 + sepRotation * i + 3.14159293f / 2) / 3.14159293f * 180;
                        _2dObj.transform.localPosition = new Vector3(_2poinX3, _2poinY3, _2dObj.transform.localPosition.z);
                        _2dObj.transform.localEulerAngles = new Vector3(0, 0, 180 - zAngle3);

                        break;
                    case 4:
                        pointX = cmainCenter.x + moveZ - mainLength / 2f - lengthSub / 2f - zhuoyispace;
                        pointY = cmainCenter.y;

                        float _2poinX4 = pointX - moveZ * Mathf.Cos(Mathf.Abs(everySegmentRotation / 2 - sepRotation * i));
                        float _2poinY4 = pointY - moveZ * Mathf.Sin(everySegmentRotation / 2 - sepRotation * i);

                        _2poinX4 = cmainCenter.x * 2 - _2poinX4;
                        //逆时针计算 -90
                        float zAngle4 = (everySegmentRotation / 2 - sepRotation * i - 3.14159293f / 2) / 3.14159293f * 180;
                        _2dObj.transform.localPosition = new Vector3(_2poinX4, _2poinY4, _2dObj.transform.localPosition.z);
                        _2dObj.transform.localEulerAngles = new Vector3(0, 0, 180 - zAngle4);
                        break;
                }

                _2dObj.transform.parent = cParent;

                // The DTO takes the item's local position and angle once it is back under its own
                // parent.
                _2dData.coordinate = _2dObj.transform.localPosition.x + "_" + _2dObj.transform.localPosition.y;
                _2dData.angle = _2dObj.transform.localEulerAngles.z;
            }
        }
    }

    /// <summary>
    /// Same arc layout as changeAroundyiziRotationwithnew, but worked out on empty proxy objects
    /// under a temporary parent and then copied onto the real items. The main center comes from the
    /// group's MainProCenterPoint child, and all items are taken to share the first item's 2D
    /// parent. In 3D the 3D items and the 3D group node are synced as well.
    /// </summary>
    public void changeAroundyiziRotationwith(double zhuozix, double zhuoziy, int length, int width, int value, RoomProductDto aroundFurniture,float yispace,float zhuoyispace
        ,int createAroundLocation,List<RoomProductDto> yiziMultipleAry)
    {  //1 up 2 down 3 left  4 right
        // The first item's parent stands for the whole group.
        GameObject mainParent = ShareMethods.GetProductGObj(yiziMultipleAry[0].gUID).transform.parent.gameObject;

        // tempParent copies only the group's local position, not its rotation, so each proxy's
        // local position equals its item's local position.
        GameObject tempParent = new GameObject();
        tempParent.transform.parent = GlobalObject.houseAnchor.transform;
        tempParent.transform.localScale = new Vector3(1,1,1);
        tempParent.transform.localPosition = mainParent.transform.localPosition;

        // MainProCenterPoint is found by name among the group's children.
        GameObject mainpoint = ShareMethods.GetSubGameObjectBySubName(mainParent, "MainProCenterPoint");
        List<GameObject> orcPonit = new List<GameObject>();
        foreach (RoomProductDto pro in yiziMultipleAry)
        {
            GameObject pro2D = ShareMethods.GetProductGObj(pro.gUID);
            GameObject proTemp = new GameObject();
            proTemp.transform.parent = tempParent.transform;
            proTemp.transform.localScale = new Vector3(1, 1, 1);
            proTemp.transform.localPosition = pro2D.transform.localPosition;
            orcPonit.Add(proTemp);
        }

        GameObject orcCenterPoint = new GameObject();
        orcCenterPoint.transform.parent = tempParent.transform;
        orcCenterPoint.transform.localPosition = mainpoint.transform.localPosition;
        orcCenterPoint.transform.localScale = new Vector3(1, 1, 1);

        // The center proxy is moved under houseAnchor only to read its position in that space,
        // then put back under tempParent.
        orcCenterPoint.transform.parent = GlobalObject.houseAnchor.transform;
        zhuozix = orcCenterPoint.transform.localPosition.x;
        zhuoziy = orcCenterPoint.transform.localPosition.y;
        orcCenterPoint.transform.parent = tempParent.transform;



        double fur_length = length / ShareMethods.furnitureScale;//桌子长度的1半
        double fur_width = width / ShareMethods.furnitureScale;//桌子宽度的一半
        Vector2 cmainCenter = new Vector2((float)zhuozix,(float)zhuoziy);
        //目标货物
        string[] nameParam = aroundFurniture.realSize.Split('_');

        double chair_length = Convert.ToDouble(nameParam[0]) / ShareMethods.furnitureScale;//椅子长度的一半 1/2
        double chair_width = Convert.ToDouble(nameParam[1]) / ShareMethods.furnitureScale;//椅子宽度的一半

        int yiziNewNumer = yiziMultipleAry.Count;

        if (yiziNewNumer > 1)
        {
            float mainLength = (float)fur_length;
            float mainWidth = (float)fur_width;

            float lengthSub = (float)chair_length;
            float widthSub = (float)chair_width;
            //两个大小一样的 weight and height
            float AOB = 0f;
            float R = 0f;
            float yuanxinToYiziDistance = 0f;


            if (createAroundLocation == 1 || createAroundLocation == 2)
            {//上 下
                R = (mainLength * mainLength + mainWidth * mainWidth) / (mainWidth * 4f);

                yuanxinToYiziDistance = R + zhuoyispace - widthSub / 2f;

                AOB = 2 * Mathf.Asin(0.5f * mainLength / R) * yuanxinToYiziDistance;

                AOB -= lengthSub;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {//左 右
                R = (mainLength * mainLength + mainWidth * mainWidth) / (mainLength * 4f);

                yuanxinToYiziDistance = R + zhuoyispace - widthSub / 2f;

                AOB = 2 * Mathf.Asin(0.5f * mainWidth / R) * yuanxinToYiziDistance;///弧长 ， 弧度* 半径            

                AOB -= lengthSub;
            }

            //根据弧长 计算应该有多少个椅子
            yiziNewNumer = (int)Mathf.Round(AOB / (yispace + lengthSub)) + 1;
            AOB = yiziNewNumer * (yispace + lengthSub) - yispace;
          
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                AOB -= lengthSub;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                AOB -= lengthSub;
            }

            float everySegmentDistance = 0.001f;

            float OAB = 0;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
				//桌子长宽  ，  椅子间距  圆弧长度   每段圆弧长度
				OAB = 2 * Mathf.Asin(0.5f * mainLength / R);
			
			}
			else if (createAroundLocation == 3 || createAroundLocation == 4)
			{
				OAB = 2 * Mathf.Asin(0.5f * mainWidth / R);
               
			}
			
            float everySegmentRotation = 0;
            if (value == 1)
            {
                everySegmentRotation = (0.1f * (OAB - everySegmentDistance) / 10);
            }
            else
            {
                everySegmentRotation = (value * (OAB - everySegmentDistance) / 10);
            }

            float moveZ = AOB / everySegmentRotation;

            float sepRotation = (everySegmentRotation / (yiziNewNumer - 1));

            float pointX = cmainCenter.x;//another pos
            float pointY = cmainCenter.y + moveZ - mainWidth / 2f - widthSub / 2f - zhuoyispace;

            // Only the proxies are moved by the layout loop; the real items are touched after it.
            for (int i = 0; i < orcPonit.Count; i++)
            {
                GameObject _2dObj = orcPonit[i];
                Transform cParent = _2dObj.transform.parent;

                _2dObj.transform.parent = GlobalObject.houseAnchor.transform;

                switch (createAroundLocation)
                {
                    case 1:
                        float _2poinX1 = pointX - moveZ * Mathf.Sin(everySegmentRotation / 2 - sepRotation * i);
                        float _2poinY1 = pointY - moveZ * Mathf.Cos(Mathf.Abs(everySegmentRotation / 2 - sepRotation * i));

                        _2poinY1 = cmainCenter.y * 2 - _2poinY1;

                        float zAngle1 = (-everySegmentRotation / 2 + sepRotation * i) / 3.14159293f * 180;

                        _2dObj.transform.localPosition = new Vector3(_2poinX1, _2poinY1, _2dObj.transform.localPosition.z);
                        _2dObj.transform.localEulerAngles = new Vector3(0, 0, 360 - zAngle1);

                        break;
                    case 2:
                        float _2poinX2 = pointX - moveZ * Mathf.Sin(everySegmentRotation / 2 - sepRotation * i);
                        float _2poinY2 = pointY - moveZ * Mathf.Cos(Mathf.Abs(everySegmentRotation / 2 - sepRotation * i));

                        float zAngle2 = (everySegmentRotation / 2 - sepRotation * i + 3.14159293f) / 3.14159293f * 180;

                        _2dObj.transform.localPosition = new Vector3(_2poinX2, _2poinY2, _2dObj.transform.localPosition.z);
                        _2dObj.transform.localEulerAngles = new Vector3(0, 0, 360 - zAngle2);

                        break;
                    case 3:
                        pointX = cmainCenter.x + moveZ - mainLength / 2f - lengthSub / 2f - zhuoyispace;
                        pointY = cmainCenter.y;

                        float _2poinX3 = pointX - moveZ * Mathf.Cos(Mathf.Abs(everySegmentRotation / 2 - sepRotation * i));
                        float _2poinY3 = pointY - moveZ * Mathf.Sin(everySegmentRotation / 2 - sepRotation * i);
                        //逆时针计算 +90
                        float zAngle3 = (-everySegmentRotation / 2 + sepRotation * i + 3.14159293f / 2) / 3.14159293f * 180;

                        _2dObj.transform.localPosition = new Vector3(_2poinX3, _2poinY3, _2dObj.transform.localPosition.z);
                        _2dObj.transform.localEulerAngles = new Vector3(0, 0, 180 - zAngle3);

                        break;
                    case 4:
                        pointX = cmainCenter.x + moveZ - mainLength / 2f - lengthSub / 2f - zhuoyispace;
                        pointY = cmainCenter.y;

                        float _2poinX4 = pointX - moveZ * Mathf.Cos(Mathf.Abs(everySegmentRotation / 2 - sepRotation * i));
                        float _2poinY4 = pointY - moveZ * Mathf.Sin(everySegmentRotation / 2 - sepRotation * i);

                        _2poinX4 = cmainCenter.x * 2 - _2poinX4;
                        //逆时针计算 -90
                        float zAngle4 = (everySegmentRotation / 2 - sepRotation * i - 3.14159293f / 2) / 3.14159293f * 180;

                        _2dObj.transform.localPosition = new Vector3(_2poinX4, _2poinY4, _2dObj.transform.localPosition.z);
                        _2dObj.transform.localEulerAngles = new Vector3(0, 0, 180 - zAngle4);
                        break;
                }

                _2dObj.transform.parent = cParent;
            }

            for(int i = 0; i < yiziMultipleAry.Count; i++)
            {
                GameObject _2dTemp = ShareMethods.GetProductGObj(yiziMultipleAry[i].gUID);
                // Each proxy's local pose, relative to tempParent, is copied straight onto its
                // item's local pose relative to the group parent.
                _2dTemp.transform.localPosition = orcPonit[i].transform.localPosition;
                _2dTemp.transform.localEulerAngles = orcPonit[i].transform.localEulerAngles;

                RoomProductDto tempDto = null;
                if (_2dTemp.GetComponent<FurnitureInfo3D>() == null)
                {
                    tempDto = ShareMethods.GetProductDataByGUID(yiziMultipleAry[i].gUID);
                }
                else
                {
                    tempDto = _2dTemp.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                }

                tempDto.coordinate = _2dTemp.transform.localPosition.x + "_" + _2dTemp.transform.localPosition.y;
                tempDto.angle = _2dTemp.transform.localEulerAngles.z;

                // In 3D each item and the 3D group node follow the 2D values; in 2D only the DTOs
                // change.
                if (ShareMethods.is3D)
                {
                    GameObject _3dTemp = ShareMethods.GetProduct3DGObj(yiziMultipleAry[i].gUID);
                    if (_3dTemp != null)
                    {
                        // 3D follows plan over exceptNum and the model child faces 180 minus the
                        // 2D angle; the 3D group node takes the group's position and negated
                        // angle.
                        _3dTemp.transform.localPosition = new Vector3(_2dTemp.transform.localPosition.x / ShareMethods.exceptNum, _3dTemp.transform.localPosition.y, _2dTemp.transform.localPosition.y / ShareMethods.exceptNum);
                       _3dTemp.transform.GetChild(0).localEulerAngles = new Vector3(0, -_2dTemp.transform.localEulerAngles.z + 180, 0);
                    }
                    GameObject _3dgroup = ShareMethods.shareMethods.getGroupNodeObjIn3D(mainParent.name);
                    if (_3dgroup != null)
                    {
                        _3dgroup.transform.localPosition = new Vector3(mainParent.transform.localPosition.x / ShareMethods.exceptNum, 0, mainParent.transform.localPosition.y / ShareMethods.exceptNum);
                        _3dgroup.transform.localEulerAngles = new Vector3(0,-mainParent.transform.localEulerAngles.z,0);
                    }
                }
            }

			// Destroying tempParent also removes the proxies and the center point parented under
			// it.
			Destroy (tempParent);
        }
    }

	/// <summary>
	/// 单击测量
	/// </summary>
	/// <param name="current">Current.</param>
	public void ClickMeasurMent(GameObject current)
	{
		// Handles a click on a measuring line: selects it and, when the line links two products,
		// sends their GUIDs, the measured distance and the line direction as JSON through
		// fnSendMeasureMentData. A line tied to a wall only updates its ranging value.
		if(current == null)
			return;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClickMeasurMent");
		DrawLineTo2D.current.currentDrawLine2DProductObj = current;

		// The line counts as vertical when its Z angle minus 180 is within 1 degree of 90 or -90:
		// 270 gives 90 and 90 gives -90, both vertical, while 180 gives 0, horizontal.
		float drawLineAngle = Mathf.Abs(current.transform.localEulerAngles.z) - 180;

		bool isVerticalWall = Mathf.Abs(Mathf.Abs(drawLineAngle) - 90) <= 1 ? true : false;

		// Nothing happens unless distance measuring is on and at least one measuring entry exists.
		if (ShareMethods.shareMethods.isMeasuringDistance && DrawLineTo2D.current.preceptBiaoChiDto.Count > 0) 
		{
			string drawlinename = current.name;

			BiaoChi tempBiaoChi = null;

			GameObject wallObject = null;

			foreach (BiaoChi chi in DrawLineTo2D.current.preceptBiaoChiDto) 
			{
				if(chi == null)
					continue;

				if(!string.IsNullOrEmpty(chi.WallGUID))
				{
					// Wall lines match only on BiaoChiGUID1, and the loop keeps going after a wall
					// match.
					if(!string.IsNullOrEmpty(chi.BiaoChiGUID1) && chi.BiaoChiGUID1.Equals(current.name))
					{
						tempBiaoChi = chi;
						wallObject = ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, chi.WallGUID);
                                                                   
                        // The product object is found by GUID under houseAnchor for the ranging
                        // value.
                        RoomProductDto dto = ShareMethods.GetProductDataByGUID(tempBiaoChi.OBJ1GUID);
                        GameObject proObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, dto.gUID);

                        if (dto.DeleteStatus != 1 && wallObject != null)
                        {
                            GameObject drawObj = ShareMethods.GetSubGameObjectBySubName(drawRoomScript.biaoChi, current.name);
                       
                            	FurnitureMarginLine.Instance.SetRangingValue(wallObject,proObj,drawObj);//设置测距单位
           
                        }
					}

				}
				else
				{
					//家具之间
					if(!string.IsNullOrEmpty(chi.BiaoChiGUID1) && chi.BiaoChiGUID1.Equals(current.name))
					{
                       
						// Between products either end may match; the other end's 2D object is
						// taken and the scan stops.
						tempBiaoChi = chi;
						wallObject = ShareMethods.GetProductGObj(chi.OBJ2GUID);
						break;
					}

					if(!string.IsNullOrEmpty(chi.BiaoChiGUID2) && chi.BiaoChiGUID2.Equals(current.name))
					{
                         
                        tempBiaoChi = chi;
						wallObject = ShareMethods.GetProductGObj(chi.OBJ1GUID);
						break;
					}
				}

			}

			// Only product-to-product entries, whose WallGUID is null, send data.
			if(tempBiaoChi != null && tempBiaoChi.WallGUID == null)
			{
				RoomProductDto dto1 = ShareMethods.GetProductDataByGUID (tempBiaoChi.OBJ1GUID);
				RoomProductDto dto2 = null;
				if (wallObject != null) {

					dto2  = ShareMethods.GetProductDataByGUID (tempBiaoChi.OBJ2GUID);

				}

				if (dto1 != null && dto2 != null) {

					// Both products' catalog entries are needed for the image and ID fields.
					Products pro1 = CSencesController.Instance.fnGetProducts (dto1.productID);
					Products pro2 = CSencesController.Instance.fnGetProducts (dto2.productID);
					DistanceLineData distance = new DistanceLineData ();

                    GameObject biaoChiGoTest = ShareMethods.GetSubGameObjectBySubName(drawRoomScript.biaoChi, current.name);
                    UILabel labelText = biaoChiGoTest.GetComponentInChildren<UILabel>();

                    float distanceValue = 0;
                    if(labelText != null){
                        // The distance is the label's text parsed as a float; with no label it
                        // stays 0.
                        distanceValue = float.Parse(labelText.text);
                    }

					// Direction 1 means vertical and 2 anything else.
					distance.Direction = isVerticalWall?1 : 2;
					distance.SelectGUID = dto1.gUID;
					distance.Distance = distanceValue;
					// The selected product is always the first entry and the other product the
					// second.
					distance.LineData.Add (MeasureMentData(pro1,dto1.gUID));
					distance.LineData.Add (MeasureMentData(pro2 , dto2.gUID));

					// LitJson turns the record into a JSON string for CSencesController.
					string jsonValue = JsonMapper.ToJson (distance);
					CSencesController.Instance.fnSendMeasureMentData (jsonValue);


				}
			}
		}
	}

	/// <summary>
	/// Builds one end of a measurement record from the product's ID and small image URL and the
	/// placed item's GUID.
	/// </summary>
	private DistanceLine MeasureMentData(Products pro,string guid)
	{
		DistanceLine line = new DistanceLine ();
		line.GUID = guid;
		line.ID = pro.ID;
		line.SamllImageUrl = pro.SmallImageURL;
		return line;
	}
	
}
