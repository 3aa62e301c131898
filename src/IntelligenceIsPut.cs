/*
 * Works out which wall of the currently clicked room plays which part in automatic furniture
 * placement, and decides whether placement should go ahead at all. Wall parts are kept as wall
 * GUID strings in instance fields, so later placement steps can read them; isQuQidian and
 * isRectangle record which end of a wall to start from and which layout branch applies. The two
 * check methods scan the room's doors, windows and other objects and send "0"/"1" or a status code
 * to CSencesController. setRestaurantWallName must keep its block order: door wall, window wall,
 * door neighbours, longest remaining wall, then jiuguiqiang, since each block compares endpoints
 * with walls found earlier.
 */
using System.Collections.Generic;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using System.Linq;

/// <summary>
/// 智能摆放
/// </summary>
public partial class IntelligenceIsPut : MonoBehaviour
{
    //墙体名称
    private string linmenqiang, linmenqiang2;//临门墙,餐厅边  
    /// <summary>
    /// Wall GUID strings; a null value is what setGuestRestaurantName tests to see whether
    /// cantingbeijingqiang has been chosen yet. In setRestaurantWallName, chuangtouqiang is set
    /// only when two remaining walls tie for longest in a room with more than four walls.
    /// </summary>
    private string linchuangqiang, linchuangqiang2, chuangtouqiang, cantingbeijingqiang, jiuguiqiang, chuangqiang;//床头墙,餐厅北竟墙
    /// <summary>
    /// menqiang and chuangqiang are filled by setRestaurantWallName from undeleted doors and
    /// windows; dianshiqiang, shafaqiang and shafaqiang2 are only read in these methods.
    /// </summary>
    private string menqiang, yiguiqiang, shafaqiang, shafaqiang2, dianshiqiang;
    public static IntelligenceIsPut current;

    //摆放条件
    [HideInInspector]
    private string IsApplyNoopsuchePut = "0";//区分是否做过智能摆放  0没做过   1做过

    private Vector2 newCenterV2 = Vector2.zero;
    private List<string> NocreateProductIDs = new List<string>();
    private List<string> createProductIDs = new List<string>();
    private Vector3 _createChuang = Vector3.zero;//非矩形情况下放床坐标
    private Vector2 _createChuang2D = Vector2.zero;//非矩形情况下放床坐标

    /// <summary>
    /// Set by setRestaurantWallName: false for rooms with more than four walls, and for four-wall
    /// rooms whose window wall and door wall meet end to start; true for other four-wall rooms.
    /// </summary>
    private bool isRectangle;
    private bool isQuQidian;//判断起点是临门墙or门墙  true为门墙为起点；false为临门墙为起点
    /// <summary>
    /// Set to true by setGuestRestaurantName when the window wall meets the door wall at the corner
    /// picked by isQuQidian; these methods never set it back to false.
    /// </summary>
    bool isKaoChuang;

    private float linchuangqiangLength = 0;//房间长度=墙1
    private float linchuangqiang2Length = 0;//房间宽度=墙
    /// <summary>
    /// Each method reloads this from ShareMethods.currentClickRoomGUID, so it always reflects the
    /// room selected at the last call, and other code can read it afterwards.
    /// </summary>
    [HideInInspector]
    public RoomDto weldeFenRoomDto;
    private Vector3 _createChuangPoint = Vector3.zero;
    private float chuangWallLength = 0;
    private float yiguiW;
    private float yiguiL;
    [HideInInspector]
    public float chuangL;
    private float chuangW;
    private float chuangtouguiL;
    private float chuangtouguiW;
    private float chuangtouguiH;
    private float chuanglianW;
    private float chuangtouzaoxingqiangW, dianshizaoxingqiangW, shafazaoxingqiangW, cantingzaoxingqiangW;
    private float shafaW;

    [HideInInspector]
    public float shafaL;
    /// <summary>
    /// Filled in setRestaurantWallName from the window's originalSize text divided by 10.
    /// </summary>
    [HideInInspector]
    public float chuanghuL;
    public float bianzhuoL;
    private float bianzhuoW;

    private float dianshiguiW;
    private float dianshiguiL;

    private float chajiW;

    private bool ischuangtouqiang;
    public string AIRoomID;
    [HideInInspector]
    public string oldHouseJson;

    private float canzhuoW;
    private float canzhuoL;
    private float canbianguiW;
    private float canbianguiL;

    private bool createChuangTouGui;
    private bool createChuangTouGui2;
    private bool NocreateChuangTouGui;
    private bool NocreateYigui;
    private bool NocreateChuang;
    private bool isTersect;
    private float chuangfsetOfLineStartingPoint;
    private bool noCreateShaFa;
    private int creataShaFaTapy;
    private float ShaFaoffsetOfLineStartingPoint;
    private float shafaqiangWallLegth;
    private bool createBianZhuo;
    private float dianshiguifsetOfLineStartingPoint;
    private float canzhuofsetOfLineStartingPoint;
    [HideInInspector]
    public int createCanYiNum;

    //床头柜坐标
    private Vector3 _createChuangTouGui1 = Vector3.zero;
    private Vector3 _createChuangTouGui2 = Vector3.zero;
    //茶几坐标
    private Vector3 _createChaJi = Vector3.zero;
    //茶几吊灯坐标
    private Vector3 _createChaJiDiaodeng = Vector3.zero;
    //莎发坐标
    private Vector3 _createShaFa = Vector3.zero;
    //电视柜坐标
    private Vector3 createDianshiguiPos = Vector3.zero;
    //餐桌与餐边柜坐标
    private Vector3 createCanZhuoPos = Vector3.zero;
    //餐桌吊灯坐标
    private Vector3 createCanZhuoPosDiaodeng = Vector3.zero;
    [HideInInspector]
    public List<CanYiPostionAndAngel> canYiV3AndAngelList = new List<CanYiPostionAndAngel>();
  

    void Awake()
    {
        // Whichever instance runs Awake last becomes the one reachable through current.
        current = this;
    }
    // Use this for initialization
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// 判断iOS Ai房间已有数据时是否继续摆放
    /// </summary>
    private bool returniOSAiRoomHaveDataIsContinue(string AIRoomGUID)
    {
        // Returns true only when the room has both a door and a window, and then either the AI
        // room type equals romeTypeCode with no other objects present, or the platform is not iOS.
        // Every other outcome is reported to CSencesController instead of being returned.
        MyDBAIRoomData aiRoomData = CSencesController.Instance.fnGetAIRoomData(AIRoomGUID);
        // Refreshing weldeFenRoomDto here is a side effect that later placement calls rely on,
        // since they read the same field.
        weldeFenRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        bool isContinue = false;
        bool haveDoor = false;//有门
        bool haveWindow = false;//有窗
        bool haveOther = false;//有其他物件
        List<ProductDtos> productList = null;
        CHouse3D.cHouse3D.alreadydetectionwall = string.Empty;
        CHouse3D.cHouse3D.GetProductAndWuCaiList(weldeFenRoomDto, out productList);
        if (productList != null && productList.Count > 0)
        {
            // Each product is sorted by proSort: the door sort sets haveDoor, the three
            // window-like sorts set haveWindow, and any other sort sets haveOther, so one
            // unrecognised product is enough to mark the room as already furnished.
            foreach (ProductDtos productDto in productList)
            {
                Products product = CSencesController.Instance.fnGetProducts(productDto.productID.ToString());
                switch (product.proSort)
                {
                    case ProduceSortList.defaultMenID:
                        haveDoor = true;
                        break;
                    case ProduceSortList.defaultChuangID:
                    case ProduceSortList.defaultLuoDiChuangID:
                    case ProduceSortList.defultYangTai:
                        haveWindow = true;
                        break;
                    default:
                        haveOther = true;
                        break;
                }
            }
        }
        // For provider version 2 the drawing engine's room with the same GUID is scanned too, and
        // its wall attachments add to the same three flags, so a door found in either source
        // counts.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            foreach (GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {
                if (room.GUID == weldeFenRoomDto.gUID)
                {
                    List<GaiaWall> roomWalls = room.GetWalls();
                    foreach (GaiaWall wall in roomWalls)
                    {
                        List<DoubleFaceAttachment> attachments = wall.GetDoubleFaceAttachments();
                        if (attachments != null && attachments.Count > 0)
                        {
                            foreach (DoubleFaceAttachment attachment in attachments)
                            {
                                // DoorOpening is skipped on purpose here: an opening alone counts
                                // neither as a door nor as another object.
                                switch (attachment.Type)
                                {
                                    case AttachmentType.Door:
                                        haveDoor = true;
                                        break;
                                    case AttachmentType.Window:
                                    case AttachmentType.FloorWindow:
                                    case AttachmentType.BayWindow:
                                    case AttachmentType.Balcony:
                                        haveWindow = true;
                                        break;
                                    case AttachmentType.DoorOpening:
                                        break;
                                    default:
                                        haveOther = true;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Missing a door or a window stops placement on every platform: "0" is sent for the
        // placement flag, fnSetLoading gets "0", and the method returns false.
        if (!haveDoor || !haveWindow)
        {
            CSencesController.Instance.fnIsApplyNoopsuchePut("0");
            CUserInterface.fnSetLoading("0");
        }
        else
        {
            // RoomType is turned into a string to compare with romeTypeCode. Cases: other objects
            // and same type send "1"; no other objects and a different type send "2"; other
            // objects and a different type send "3"; no other objects and same type continue
            // without sending anything.
            string aiRoomType = aiRoomData.RoomType.ToString();
            if (haveOther && aiRoomType == weldeFenRoomDto.romeTypeCode)
            {
                CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("1");
            }
            else if (!haveOther && aiRoomType != weldeFenRoomDto.romeTypeCode)
            {
                CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("2");
            }
            else if (haveOther && aiRoomType != weldeFenRoomDto.romeTypeCode)
            {
                CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("3");
            }
            else
            {
                isContinue = true;
            }
            // Outside iOS the result is forced to true, even after a status code was sent above.
            if (!ShareMethods.CheckPlatformIsiOS())
            {
                isContinue = true;
            }
        }
        return isContinue;
    }


    /// <summary>
    /// 判断iOSAi模式下户型物件是否继续摆放 负责判断
    /// </summary>
    public void returnIsApplyNoopsuchePut(string roomTypeCode)
    {
		// Ends with "1" only if the room has an undeleted door and, for room type codes "101" and
		// "110", also an undeleted window; otherwise "0". The flag is passed to CSencesController
		// at the end rather than returned.
		IsApplyNoopsuchePut = "0";//区分是否做过智能摆放  0没做过	 1做过
			weldeFenRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
			// The inner break leaves only one wall's door list; the check after it then stops the
			// wall loop, so scanning ends at the first door whose DeleteStatus is 0.
			foreach (var wallGUID in weldeFenRoomDto.WallGUIDList)
			{
				RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
				if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
				{
					foreach (RoomWallDoorDto doorDto in wallDto.WallDoorList)
					{
					if (doorDto.DeleteStatus == 0) {
						IsApplyNoopsuchePut = "1";//区分是否做过智能摆放  0没做过	 1做过
							break;
						}
					}
				}
			if (IsApplyNoopsuchePut == "1") {
				break;
			}
		}
		// Only reached when a door was found; the flag is reset so it returns to "1" only if a
		// window with DeleteStatus 0 also exists. Example: code "101" with a door but every window
		// deleted ends as "0".
		if (roomTypeCode == "101" && IsApplyNoopsuchePut == "1") {
			IsApplyNoopsuchePut = "0";//区分是否做过智能摆放  0没做过	 1做过
			foreach (var wallGUID in weldeFenRoomDto.WallGUIDList)
			{
				RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
				if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
				{
					foreach (RoomWallWindowDto WindowDto in wallDto.WallWindowList)
					{
						if (WindowDto.DeleteStatus == 0) {
							IsApplyNoopsuchePut = "1";//区分是否做过智能摆放  0没做过	 1做过
								break;
							}
					}
				}
				if (IsApplyNoopsuchePut == "1") {
					break;
				}
			}
		}
		// Same window test for code "110"; the two codes are distinct, so at most one of these
		// blocks runs.
		if (roomTypeCode == "110" && IsApplyNoopsuchePut == "1") {
			IsApplyNoopsuchePut = "0";//区分是否做过智能摆放  0没做过	 1做过
			foreach (var wallGUID in weldeFenRoomDto.WallGUIDList)
			{
				RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
				if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
				{
					foreach (RoomWallWindowDto WindowDto in wallDto.WallWindowList)
					{
						if (WindowDto.DeleteStatus == 0) {
							IsApplyNoopsuchePut = "1";//区分是否做过智能摆放  0没做过	 1做过
								break;
							}
					}
				}
				if (IsApplyNoopsuchePut == "1") {
					break;
				}
			}
		}
		// The same field also keeps this result for any later read inside the class.
		CSencesController.Instance.fnIsApplyNoopsuchePut(IsApplyNoopsuchePut);//是否进行智能摆设
    }


    /// <summary>
    /// 设置餐厅 并把借用墙名称分配出来
    /// </summary>
    public void setGuestRestaurantName()
    {
        // The comparisons below use menqiang, dianshiqiang, shafaqiang, shafaqiang2, chuangqiang
        // and isQuQidian as they stand after aLivingRoom returns.
        aLivingRoom();//获取户型中各墙面名称

        weldeFenRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (weldeFenRoomDto != null)
        {
            // When the door wall is also dianshiqiang, the dining walls come from walls that are
            // none of door, window, dianshiqiang, shafaqiang or shafaqiang2; otherwise the door
            // wall becomes cantingbeijingqiang and dianshiqiang becomes jiuguiqiang directly.
            if (menqiang == dianshiqiang)
            {
                foreach (var wallGUID in weldeFenRoomDto.WallGUIDList)
                {
                    // Only the door wall and window wall are loaded inside this loop, so the
                    // corner test gives the same answer for every candidate wall; the candidate
                    // itself matters only for the null fallback.
                    if (wallGUID != menqiang && wallGUID != chuangqiang && wallGUID != dianshiqiang && wallGUID != shafaqiang && wallGUID != shafaqiang2)
                    {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(menqiang);//门
                        RoomPointDto startPointDto = null, endPointDto = null;
                        ShareMethods.GetWallBeginAndEndPoint(wallDto, out startPointDto, out endPointDto);
                        if (startPointDto != null && endPointDto != null)
                        {
                            Vector2 pointM = new Vector2((float)startPointDto.x, (float)startPointDto.y);//门墙起点坐标
                            Vector2 pointN = new Vector2((float)endPointDto.x, (float)endPointDto.y);//门墙终点坐标

                            RoomWallDto wallDtoChuang = ShareMethods.GetWallDataByGUID(chuangqiang);//窗墙
                            RoomPointDto startPointDtoChuang = null, endPointDtoChuang = null;
                            ShareMethods.GetWallBeginAndEndPoint(wallDtoChuang, out startPointDtoChuang, out endPointDtoChuang);
                            if (startPointDtoChuang != null && endPointDtoChuang != null)
                            {
                                Vector2 pointMChuang = new Vector2((float)startPointDtoChuang.x, (float)startPointDtoChuang.y);//窗墙起点坐标
                                Vector2 pointNChuang = new Vector2((float)endPointDtoChuang.x, (float)endPointDtoChuang.y);//窗墙终点坐标
                                // isQuQidian picks the corner: false (door nearer its wall's
                                // start) needs the window wall to end at the door wall's start
                                // point; true needs the window wall to start at the door wall's
                                // end point. Unity's Vector2 == allows tiny float differences.
                                if (isQuQidian == false)
                                {
                                    if (pointM == pointNChuang)
                                    {
                                        isKaoChuang = true;
                                        cantingbeijingqiang = chuangqiang;
                                    }
                                }
                                else
                                {
                                    if (pointN == pointMChuang)
                                    {
                                        isKaoChuang = true;
                                        cantingbeijingqiang = chuangqiang;
                                    }
                                }
                            }


                        }
                        // If the corner test failed, cantingbeijingqiang takes the first candidate
                        // wall met while it is still null; later candidates do not replace it.
                        if (cantingbeijingqiang == null)
                        {
                            cantingbeijingqiang = wallGUID;//餐厅背景墙
                        }
                        // jiuguiqiang prefers shafaqiang and falls back to shafaqiang2 when
                        // shafaqiang is null; it is reassigned the same value for every candidate.
                        if (shafaqiang != null)
                        {
                            jiuguiqiang = shafaqiang;//餐厅酒柜墙
                        }
                        else
                        {
                            jiuguiqiang = shafaqiang2;//餐厅酒柜墙
                        }
                    }
                }
            }
            else
            {
                cantingbeijingqiang = menqiang;//餐厅背景墙
                jiuguiqiang = dianshiqiang;//餐厅酒柜墙
            }
        }
    }


    /// <summary>
    /// 设置餐厅墙
    /// </summary>
    public void setRestaurantWallName()
    {
        // Fills menqiang, chuangqiang, linmenqiang, linmenqiang2, cantingbeijingqiang, jiuguiqiang
        // and chuangtouqiang and sets isQuQidian and isRectangle; each block reads fields set by
        // the blocks before it, so their order must be kept.
        clearWallName();//清除带值的某些墙
        // pointA and pointD hold the door wall's start and end for the neighbour test with more
        // than four walls; they stay zero if no undeleted door is found.
        Vector2 pointA = Vector2.zero;
        Vector2 pointD = Vector2.zero;
        double doorDistanceFromStart = 0;
        double doorDistanceFromEnd = 0;
        float wallDistanceFromStart = 0;
        weldeFenRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (weldeFenRoomDto != null)
        {


            {
                //获取户型中各墙面名称
                foreach (var wallGUID in weldeFenRoomDto.WallGUIDList)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                    if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
                    {
                        foreach (RoomWallDoorDto doorDto in wallDto.WallDoorList)
                        {
                            if (doorDto.DeleteStatus == 0)
                            {
                                menqiang = doorDto.wallGUID;
                                RoomWallDto wallDto22 = ShareMethods.GetWallDataByGUID(menqiang);//门
                                RoomPointDto startPointDto22 = null, endPointDto22 = null;
                                ShareMethods.GetWallBeginAndEndPoint(wallDto22, out startPointDto22, out endPointDto22);
                                // distanceFromStart is taken before the endpoint check, so it is
                                // kept even when the wall's endpoints are missing and isQuQidian
                                // is left unchanged.
                                doorDistanceFromStart = doorDto.distanceFromStart;//获取门距离起点的长度
                                if (startPointDto22 != null && endPointDto22 != null)
                                {
                                    pointA = new Vector2((float)startPointDto22.x, (float)startPointDto22.y);
                                    pointD = new Vector2((float)endPointDto22.x, (float)endPointDto22.y);
                                    //两点间的长度
                                    wallDistanceFromStart = Vector2.Distance(pointA, pointD);
                                    //获取门距离终点的长度
                                    doorDistanceFromEnd = (double)wallDistanceFromStart - doorDistanceFromStart;
                                    // Example: door wall 400 long, door 300 from start, so 100
                                    // from end; 300 > 100 gives isQuQidian = true. Equal distances
                                    // give false.
                                    if (doorDistanceFromStart > doorDistanceFromEnd)
                                    {
                                        //门距离终点近
                                        isQuQidian = true;
                                    }
                                    else
                                    {
                                        //门距离起点近
                                        isQuQidian = false;
                                    }
                                }

                                // This break leaves only the current wall's door list, so the wall
                                // loop goes on; with doors on several walls, menqiang, pointA,
                                // pointD and isQuQidian come from the last such wall in
                                // WallGUIDList.
                                break;
                            }
                        }
                    }
                }
                // As with doors, only the inner loop breaks, so the last wall with an undeleted
                // window sets chuangqiang and chuanghuL.
                bool haveWindow = false;
                //获取户型中各墙面名称
                foreach (var wallGUID in weldeFenRoomDto.WallGUIDList)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);

                    if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
                    {
                        foreach (RoomWallWindowDto WindowDto in wallDto.WallWindowList)
                        {
                            if (WindowDto.DeleteStatus == 0)
                            {
                                chuangqiang = WindowDto.wallGUID;
                                string[] strs = WindowDto.originalSize.Split('_');
                                // Takes the text before the first '_' and divides by 10, e.g.
                                // "1500_…" gives 150; text that is not a number makes float.Parse
                                // throw.
                                chuanghuL = float.Parse(strs[0]) / 10f;
                                haveWindow = true;
                                break;
                            }
                        }
                    }
                }

                // Without any window, chuangqiang is chosen from walls that GetIntersection says
                // meet the door wall: the longest one that is not deleted and not already the
                // door, window or a door-neighbour wall.
                if (!haveWindow && menqiang != null)
                {
                    //获取门墙线段的两端点
                    RoomWallDto menWallDto = ShareMethods.GetWallDataByGUID(menqiang);//门
                    RoomPointDto menStartPointDto = null, menEndPointDto = null;
                    ShareMethods.GetWallBeginAndEndPoint(menWallDto, out menStartPointDto, out menEndPointDto);
                    Vector2 v2StrtartPoint = new Vector2((float)menStartPointDto.x, (float)menStartPointDto.y);
                    Vector2 v2EndPoint = new Vector2((float)menEndPointDto.x, (float)menEndPointDto.y);
                    // ToList copies the GUID list so FindAll can drop the door wall without
                    // touching the room's own list.
                    var otherWalls = weldeFenRoomDto.WallGUIDList.ToList().FindAll(f => f != menqiang);
                    List<string> walls = new List<string>();
                    foreach (var wallGUID in otherWalls)
                    {
                        RoomWallDto otherWallDto = ShareMethods.GetWallDataByGUID(wallGUID);//临窗相邻墙
                        RoomPointDto otherStartPointDto = null, otherEndPointDto = null;
                        ShareMethods.GetWallBeginAndEndPoint(otherWallDto, out otherStartPointDto, out otherEndPointDto);
                        if (otherStartPointDto != null && otherEndPointDto != null)
                        {
                            Vector2 v2OtherStartPoint = new Vector2((float)otherStartPointDto.x, (float)otherStartPointDto.y);
                            Vector2 v2OtherEndPoint = new Vector2((float)otherEndPointDto.x, (float)otherEndPointDto.y);
                            Vector2 v2IntersectionPoint = Vector2.zero;
                            int suoyin = DrawRoomScript.drawRoomScript.shareMathD.GetIntersection(v2StrtartPoint, v2EndPoint, v2OtherStartPoint, v2OtherEndPoint, out v2IntersectionPoint);
                            if (suoyin == 0) //交点在门墙线段上
                            {
                                walls.Add(wallGUID);
                            }
                        }
                    }

                    if (walls != null && walls.Count > 0)
                    {
                        Dictionary<string, float> distanceDic = new Dictionary<string, float>();
                        foreach (var wallKey in walls)
                        {
                            // linmenqiang and linmenqiang2 are excluded here with whatever values
                            // they hold at this point, since the neighbour walls are only
                            // recomputed further down.
                            if (wallKey != menqiang && wallKey != chuangqiang && wallKey != linmenqiang && wallKey != linmenqiang2)
                            {
                                RoomWallDto otherWallDto = ShareMethods.GetWallDataByGUID(wallKey);//临窗相邻墙
                                if (otherWallDto == null || otherWallDto.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                RoomPointDto otherStartPointDto = null, otherEndPointDto = null;
                                ShareMethods.GetWallBeginAndEndPoint(otherWallDto, out otherStartPointDto, out otherEndPointDto);
                                if (otherStartPointDto != null && otherEndPointDto != null)
                                {
                                    Vector2 v2OtherStartPoint = new Vector2((float)otherStartPointDto.x, (float)otherStartPointDto.y);
                                    Vector2 v2OtherEndPoint = new Vector2((float)otherEndPointDto.x, (float)otherEndPointDto.y);
                                    float distance = Vector2.Distance(v2OtherStartPoint, v2OtherEndPoint);
                                    distanceDic.Add(wallKey, distance);
                                }
                            }
                        }
                        if (distanceDic.Keys.Count > 0)
                        {
                            // Sorting by length descending and taking the first key picks the
                            // longest wall; OrderByDescending is stable, so equal lengths keep
                            // WallGUIDList order. Example: lengths 300 and 500 pick the 500 wall.
                            var dic = distanceDic.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                            var chuangqiangKey = dic.Keys.First();
                            RoomWallDto otherWallDto = ShareMethods.GetWallDataByGUID(chuangqiangKey);//临窗相邻墙
                            chuangqiang = otherWallDto.gUID;
                        }
                    }
                }


                // Runs only when both menqiang and chuangqiang are known; every other wall is
                // tested for sharing an endpoint with the door wall.
                foreach (var wallGUID in weldeFenRoomDto.WallGUIDList)
                {
                    if (menqiang != null && chuangqiang != null && wallGUID != menqiang)
                    {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                        RoomPointDto startPointDto = null, endPointDto = null;
                        ShareMethods.GetWallBeginAndEndPoint(wallDto, out startPointDto, out endPointDto);
                        { //寻找临门的线
                            Vector2 point = new Vector2((float)startPointDto.x, (float)startPointDto.y);
                            Vector2 pointB = new Vector2((float)endPointDto.x, (float)endPointDto.y);

                            // In a four-wall room one neighbour is kept: the wall touching the
                            // door wall's start point when isQuQidian is false, its end point when
                            // true. The window wall is not excluded, so linmenqiang can equal
                            // chuangqiang, which the jiuguiqiang step below handles.
                            if (weldeFenRoomDto.WallGUIDList.Count == 4)
                            {
                                RoomWallDto wallDtoM = ShareMethods.GetWallDataByGUID(menqiang);//门墙
                                RoomPointDto startPointDtoM = null, endPointDtoM = null;
                                ShareMethods.GetWallBeginAndEndPoint(wallDtoM, out startPointDtoM, out endPointDtoM);
                                if (startPointDtoM != null && endPointDtoM != null)
                                {
                                    //获取门墙的两端点
                                    Vector2 pointM = new Vector2((float)startPointDtoM.x, (float)startPointDtoM.y);
                                    Vector2 pointN = new Vector2((float)endPointDtoM.x, (float)endPointDtoM.y);
                                    if (isQuQidian == false)
                                    {
                                        if (pointM == point || pointM == pointB)
                                        {
                                            linmenqiang = wallDto.gUID;
                                        }
                                    }
                                    else
                                    {
                                        if (pointN == point || pointN == pointB)
                                        {
                                            linmenqiang = wallDto.gUID;
                                        }
                                    }
                                }
                            }

                            // With more than four walls both neighbours are kept: linmenqiang at
                            // door start pointA and linmenqiang2 at door end pointD, whatever
                            // isQuQidian says.
                            if (weldeFenRoomDto.WallGUIDList.Count > 4)
                            {

                                if (point == pointD || pointB == pointD)
                                {
                                    linmenqiang2 = wallGUID;
                                }

                                if (pointB == pointA || point == pointA)
                                {
                                    linmenqiang = wallGUID;//临门
                                }
                            }
                        }

                    }
                }

                // The remaining walls (not door, window, linmenqiang, linmenqiang2 or deleted) are
                // measured so the longest can become cantingbeijingqiang.
                Dictionary<string, float> distanceDics = new Dictionary<string, float>();
                foreach (var wallKey in weldeFenRoomDto.WallGUIDList)
                {

                    if (wallKey != menqiang && wallKey != chuangqiang && wallKey != linmenqiang && wallKey != linmenqiang2)
                    {
                        RoomWallDto otherWallDto = ShareMethods.GetWallDataByGUID(wallKey);//临窗相邻墙
                        if (otherWallDto == null || otherWallDto.DeleteStatus == 1)
                        {
                            continue;
                        }
                        RoomPointDto otherStartPointDto = null, otherEndPointDto = null;
                        ShareMethods.GetWallBeginAndEndPoint(otherWallDto, out otherStartPointDto, out otherEndPointDto);
                        if (otherStartPointDto != null && otherEndPointDto != null)
                        {
                            Vector2 v2OtherStartPoint = new Vector2((float)otherStartPointDto.x, (float)otherStartPointDto.y);
                            Vector2 v2OtherEndPoint = new Vector2((float)otherEndPointDto.x, (float)otherEndPointDto.y);
                            //求临窗相邻墙线段长度
                            float distanceChuang = Vector2.Distance(v2OtherStartPoint, v2OtherEndPoint);
                            distanceDics.Add(wallKey, distanceChuang);
                        }
                    }
                }
                if (distanceDics.Keys.Count > 0)
                {
                    var dicss = distanceDics.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                    float maxdis = 0, distance = 0;
                    // chuangqiangKeys is the longest remaining wall and maxdis its length; despite
                    // the name it is not the window wall.
                    var chuangqiangKeys = dicss.OrderByDescending(p => p.Value)
                .ToDictionary(p => p.Key, o => o.Value).Keys.First();
                    maxdis = dicss[chuangqiangKeys];
                    // Keys are visited longest first. A key shorter than maxdis sets
                    // cantingbeijingqiang to the longest wall; a key of exactly equal length runs
                    // the tie rules instead. With a single candidate nothing is set. Example: A
                    // 500, B 500, C 300: B runs the tie rules, then C sets cantingbeijingqiang to
                    // A.
                    foreach (var key in dicss.Keys)
                    {
                        if (key != chuangqiangKeys)
                        {
                            distance = dicss[key];
                            RoomWallDto otherWallDtos = ShareMethods.GetWallDataByGUID(key);//临窗相邻墙
                            RoomPointDto otherStartPointDto = null, otherEndPointDto = null;
                            ShareMethods.GetWallBeginAndEndPoint(otherWallDtos, out otherStartPointDto, out otherEndPointDto);
                            if (otherStartPointDto != null && otherEndPointDto != null)
                            {
                                Vector2 v2OtherStartPoint = new Vector2((float)otherStartPointDto.x, (float)otherStartPointDto.y);
                                Vector2 v2OtherEndPoint = new Vector2((float)otherEndPointDto.x, (float)otherEndPointDto.y);
                                // Exact float comparison: lengths that differ only by rounding
                                // count as not tied.
                                if (maxdis == distance) //长度相等
                                {
                                    RoomWallDto wallDtoChuang = ShareMethods.GetWallDataByGUID(chuangqiang);//窗墙
                                    RoomPointDto startPointDtoChuang = null, endPointDtoChuang = null;
                                    ShareMethods.GetWallBeginAndEndPoint(wallDtoChuang, out startPointDtoChuang, out endPointDtoChuang);
                                    if (startPointDtoChuang != null && endPointDtoChuang != null)
                                    {
                                        Vector2 pointMChuang = new Vector2((float)startPointDtoChuang.x, (float)startPointDtoChuang.y);//窗墙起点坐标
                                        Vector2 pointNChuang = new Vector2((float)endPointDtoChuang.x, (float)endPointDtoChuang.y);//窗墙终点坐标

                                        // Tie with more than four walls: the tied wall becomes
                                        // chuangtouqiang when the window wall starts at its end or
                                        // ends at its start; cantingbeijingqiang is not touched
                                        // here.
                                        if (weldeFenRoomDto.WallGUIDList.Count > 4)
                                        {
                                            if (pointMChuang == v2OtherEndPoint)
                                            {
                                                chuangtouqiang = otherWallDtos.gUID;
                                            }
                                            if (pointNChuang == v2OtherStartPoint)
                                            {
                                                chuangtouqiang = otherWallDtos.gUID;
                                            }
                                        }
                                        // Tie with four walls: the tied wall touching the door
                                        // wall's other corner from linmenqiang becomes
                                        // cantingbeijingqiang.
                                        if (weldeFenRoomDto.WallGUIDList.Count == 4)
                                        {
                                            RoomWallDto wallDtoM = ShareMethods.GetWallDataByGUID(menqiang);//门墙
                                            RoomPointDto startPointDtoM = null, endPointDtoM = null;
                                            ShareMethods.GetWallBeginAndEndPoint(wallDtoM, out startPointDtoM, out endPointDtoM);
                                            if (startPointDtoM != null && endPointDtoM != null)
                                            {
                                                //获取门墙的两端点
                                                Vector2 pointM = new Vector2((float)startPointDtoM.x, (float)startPointDtoM.y);
                                                Vector2 pointN = new Vector2((float)endPointDtoM.x, (float)endPointDtoM.y);
                                                // isQuQidian false tests the door wall's end point,
                                                // true its start point, the reverse of the corner
                                                // used for linmenqiang.
                                                if (isQuQidian == false)
                                                {
                                                    if (pointN == v2OtherEndPoint || pointN == v2OtherStartPoint)
                                                    {
                                                        cantingbeijingqiang = otherWallDtos.gUID;
                                                    }
                                                }
                                                else
                                                {
                                                    if (pointM == v2OtherEndPoint || pointM == v2OtherStartPoint)
                                                    {
                                                        cantingbeijingqiang = otherWallDtos.gUID;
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
                            cantingbeijingqiang = chuangqiangKeys;
                        }
                    }
                }

                // With more than four walls, jiuguiqiang is a wall outside the roles found so far
                // that shares a corner with cantingbeijingqiang; the last match in WallGUIDList
                // wins.
                if (weldeFenRoomDto.WallGUIDList.Count > 4)
                {
                    isRectangle = false;//为不规则
                    foreach (var wallGUID in weldeFenRoomDto.WallGUIDList)
                    {
                        if (wallGUID != menqiang && wallGUID != chuangqiang && wallGUID != linmenqiang && wallGUID != linmenqiang2 && wallGUID != cantingbeijingqiang)
                        {

                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                            RoomPointDto startPointDto = null, endPointDto = null;
                            ShareMethods.GetWallBeginAndEndPoint(wallDto, out startPointDto, out endPointDto);
                            if (startPointDto != null && endPointDto != null)
                            {
                                Vector2 point = new Vector2((float)startPointDto.x, (float)startPointDto.y);
                                Vector2 pointB = new Vector2((float)endPointDto.x, (float)endPointDto.y);

                                RoomWallDto wallDtoM = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);//餐厅背景墙
                                RoomPointDto startPointDtoM = null, endPointDtoM = null;
                                ShareMethods.GetWallBeginAndEndPoint(wallDtoM, out startPointDtoM, out endPointDtoM);
                                if (startPointDtoM != null && endPointDtoM != null)
                                {
                                    Vector2 pointM = new Vector2((float)startPointDtoM.x, (float)startPointDtoM.y);
                                    Vector2 pointN = new Vector2((float)endPointDtoM.x, (float)endPointDtoM.y);
                                    // isQuQidian is overwritten here: true when the wall starts
                                    // where cantingbeijingqiang ends, false when it ends where
                                    // cantingbeijingqiang starts, so afterwards it describes this
                                    // corner rather than the door.
                                    if (point == pointN)
                                    {
                                        jiuguiqiang = wallGUID;
                                        isQuQidian = true;
                                    }

                                    if (pointB == pointM)
                                    {
                                        jiuguiqiang = wallGUID;
                                        isQuQidian = false;
                                    }
                                }
                            }
                        }
                    }
                }


                // Rooms with fewer than four walls match neither branch, so isRectangle and
                // jiuguiqiang keep their earlier values.
                if (weldeFenRoomDto.WallGUIDList.Count == 4)
                {
                    isRectangle = true;//为规则图形


                    RoomWallDto wallDtoC = ShareMethods.GetWallDataByGUID(chuangqiang);//窗墙
                    RoomPointDto startPointDtoC = null, endPointDtoC = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallDtoC, out startPointDtoC, out endPointDtoC);
                    if (startPointDtoC != null && endPointDtoC != null)
                    {
                        Vector2 pointM = new Vector2((float)startPointDtoC.x, (float)startPointDtoC.y);
                        Vector2 pointN = new Vector2((float)endPointDtoC.x, (float)endPointDtoC.y);
                        RoomWallDto wallDtoM = ShareMethods.GetWallDataByGUID(menqiang);//门墙
                        RoomPointDto startPointDtoM = null, endPointDtoM = null;
                        ShareMethods.GetWallBeginAndEndPoint(wallDtoM, out startPointDtoM, out endPointDtoM);
                        if (startPointDtoM != null && endPointDtoM != null)
                        {
                            //获取门墙的两端点
                            Vector2 pointF = new Vector2((float)startPointDtoM.x, (float)startPointDtoM.y);
                            Vector2 pointE = new Vector2((float)endPointDtoM.x, (float)endPointDtoM.y);
                            // The window wall and door wall are consecutive when one ends where
                            // the other starts; the room is then marked non-rectangular and
                            // jiuguiqiang moves to the door neighbour. If either wall lacks
                            // endpoints, isRectangle stays true and jiuguiqiang is unchanged.
                            if ((pointM == pointE) || (pointN == pointF))
                            {
                                isRectangle = false;
                                jiuguiqiang = linmenqiang;
                                // linmenqiang can be the window wall in a four-wall room, so the
                                // door wall is used instead to keep jiuguiqiang off the window
                                // wall.
                                if (jiuguiqiang == chuangqiang)
                                {
                                    jiuguiqiang = menqiang;
                                }
                            }
                            else
                            {
                                jiuguiqiang = menqiang;
                            }
                        }
                    }
                }

            }

        }
    }
}
