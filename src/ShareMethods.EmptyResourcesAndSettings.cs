/*
 * Cancels a pending switch into 3D and returns to the 2D view, then tears down the 3D objects that
 * belong to the clicked room. The room is found by currentClickRoomGUID in two places: its RoomDto
 * and the matching GaiaRoom from the drawing engine result. Next the 3D load counters are zeroed,
 * DownloadManage is flagged as cancelled and its queues are emptied. Then the room's walls,
 * ceiling, floor and products are destroyed, and the scene controller is notified. The rest of the
 * class part is static shared settings and state, some of which this method reads or resets.
 */
using System;
using System.Linq;
using System.Timers;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using UnityEngine;
using GaiaDrawingEnginee;
using Dest.Math;

public partial class ShareMethods : MonoBehaviour {
    public void cancelReturn2DEmpty3DResource()
    {
        // Either lookup can come back null. A null RoomDto means no product is matched in the
        // removal loop below.
        RoomDto currentClickRoomInfo = GetRoomDtoDataByGUID(currentClickRoomGUID);
        GaiaRoom currentClickRoom = null;
        // With an empty GUID no room is searched, so currentClickRoom stays null and the wall,
        // ceiling and floor removal is skipped.
        if (!string.IsNullOrEmpty(currentClickRoomGUID))
        {
            foreach (GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {
                if (room != null)
                {
                    if (room.GUID == currentClickRoomGUID)
                    {
                        currentClickRoom = room;
                        break;
                    }
                }
            }
        }
        //返回2D
        CHouse3D.cHouse3D.Back2D(true);
        // Only the 3D progress pair is reset here. The 2D counters are left untouched.
        my3DProductAmount = 0;
        my3DProductTheCurrentLoad = 0;

        // The cancel flag is set and all four queues are emptied together, so waiting, loading,
        // excluded and callback entries left from the interrupted load are dropped.
        DownloadManage.downloadManage.isCancelGo3D = true;
        DownloadManage.downloadManage.waitingLoadList.Clear();
        DownloadManage.downloadManage.loadingList.Clear();
        DownloadManage.downloadManage.dontDownloadList.Clear();
        DownloadManage.downloadManage.callbackList.Clear();

        // Receives currentClickRoom even when it is null. It runs after the queues are cleared and
        // before any objects are destroyed.
        shareMethods.getNy3DAllProducts(currentClickRoom);

        //移除指定房间中的墙和天花板*地面
        if (currentClickRoom != null)
        {
            // For each wall, six objects are destroyed: the standalone wall object, the wall's 3D
            // object and four line objects. The line objects are looked up by the wall GUID plus
            // an a or b suffix under the two line parents.
            foreach (GaiaWall _wall in currentClickRoom.GetWalls())
            {
                if (_wall != null)
                {
                    RoomWallDto _aloneWallDto = GetWallDataByGUID(_wall.GUID);
                    GameObject _aloneWallDto_3DGObj = GetWall3DGObj(_aloneWallDto);
                    GameObject wall3dGObj = GetWall3DGObjByWallGUID(_wall.GUID);
                    GameObject LineGObjA_1 = GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, _wall.GUID + "_a_tijiaoxian");
                    GameObject LineGObjB_1 = GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, _wall.GUID + "_b_tijiaoxian");
                    GameObject LineGObjA_2 = GetSubGameObjectBySubName(GlobalObject.dingxianParent, _wall.GUID + "_a_dingxian");
                    GameObject LineGObjB_2 = GetSubGameObjectBySubName(GlobalObject.dingxianParent, _wall.GUID + "_b_dingxian");
                    Destroy(_aloneWallDto_3DGObj);
                    Destroy(wall3dGObj);
                    Destroy(LineGObjA_1);
                    Destroy(LineGObjB_1);
                    Destroy(LineGObjA_2);
                    Destroy(LineGObjB_2);
                }
            }

            //天花板
            foreach (GameObject ceilingP in CHouse3D.all3DCeilingParent)
            {
                // Ceiling parents are matched by name, room GUID plus "_3DCeil". The break means
                // only the first match is destroyed, and the floor loop works the same way.
                if (ceilingP != null && ceilingP.name == currentClickRoom.GUID + "_3DCeil")
                {
                    Destroy(ceilingP);
                    break;
                }
            }
            //地面
            foreach (GameObject floorP in CHouse3D.all3DFloorParent)
            {
                if (floorP != null && floorP.name == currentClickRoom.GUID + "_3DFloor")
                {
                    Destroy(floorP);
                    break;
                }
            }
        }
        //移除指定的产品
        foreach (RoomProductDto productDto in currentProgramData.RoomProductDtoList)
        {
            // Entries with DeleteStatus 1 are skipped, as are null entries.
            if (productDto != null && productDto.DeleteStatus != 1)
            {
                bool isRemove = false;
                //在房间中
                if (productDto.RoomDtoGuid != null && currentClickRoomInfo != null)
                {
                    // A product counts as in the room when its RoomDtoGuid contains the room's
                    // gUID.
                    if (productDto.RoomDtoGuid.Contains(currentClickRoomInfo.gUID))
                    {
                        isRemove = true;
                    }
                }
                //在墙中
                if (productDto.wallGUID != null && productDto.wallGUID.Length > 5)
                {
                    string wallGUID = productDto.wallGUID.Split('_')[0];
                    if (currentClickRoomInfo != null && currentClickRoomInfo.WallGUIDList != null)
                    {
                        if (currentClickRoomInfo.WallGUIDList.Contains(wallGUID))
                        {
                            isRemove = true;
                        }
                    }
                }
                // Either the room test or the wall test alone is enough to mark the product for
                // destruction.
                if (isRemove)
                {
                    if (GetProduct3DGObj(productDto.gUID) != null)
                    {
                        GameObject product3D_GObj = GetProduct3DGObj(productDto.gUID);
                        Destroy(product3D_GObj);
                    }
                }
            }
        }

        // cancelURL runs before the controller is told the empty-return to 2D succeeded with the
        // code "3".
        cancelURL();
        CSencesController.Instance.fnCanceEmptyReturn2DSuccess("3");
    }
    [HideInInspector]
    public static Color sunOpenColor = new UnityEngine.Color(255f / 255f, 185f / 255f, 0f / 255f);
    [HideInInspector]
    public static Color sunCloseColor = new UnityEngine.Color(255f / 255f, 255f / 255f, 255f / 255f);
    [HideInInspector]
    public static int tapPointDistanceNum = 30;
    [HideInInspector]
    public static float productAdsorbentMaxDistance = 8;
    [HideInInspector]
    public static int my2DProductAmount = 0;   //总的产品要加载的总量
    [HideInInspector]
    public static int my2DProductTheCurrentLoad = 0; //当前2D产品加载到了那个位置
    [HideInInspector]
    public static int my3DProductAmount = 0;   //总的产品要加载的总量
    [HideInInspector]
    public static int my3DProductTheCurrentLoad = 0; //当前3D产品加载到了那个位置
    [HideInInspector]
    public static bool isNewDrawHouseCode = true;
    [HideInInspector]
    public static List<RoomWallDto> _aloneWallList = new List<RoomWallDto>();
    [HideInInspector]
    public static HouseLayoutSolutionDto currentProgramData = new HouseLayoutSolutionDto(); //当前的方案，如果是new直接就初始化
    public static List<RoomWallDto> _outerWall = new List<RoomWallDto>(); //外墙数据集合
    [HideInInspector]
    public static int lineWidth = 5;
    [HideInInspector]
    public static float exceptNum = 100f;
    [HideInInspector]
    public static float furnitureScale = 10f;
    [HideInInspector]
    public static float zeroY = 0f;
    [HideInInspector]
    public static float defFloorUVScale = 2048f;
    [HideInInspector]
    public static UploadLog currentUpLoadLog = new UploadLog();   //上传日志
    public static bool is3D = false;
    public static bool isMoveProduct = false;     //是否是移动产品标识
    [HideInInspector]
    public static Dictionary<string, Material> loadedMaterial = new Dictionary<string, Material>(); //已下载的材质列表
    [HideInInspector]
    public static List<string> downloadedURL = new List<string>();
    [HideInInspector]
    public static int maxMemory = 50; //最大内存
    public static bool isDragWallandPoint = false;
    public static bool isRotateProductIn2D = false;
    public static List<RoomWallDto> _interWall = new List<RoomWallDto>();                //交互墙数据集合

    public static float useMemoryInPadValue = 0;
    public static bool isLoadedLevelFromScene1 = false; //是否是从1开始加载的整体方案数据
    public static string beforeLoadLevelProgramData = string.Empty;//之前加载的方案数据
    /// <summary>
    /// Read by the cancel method to find both the RoomDto and the GaiaRoom. An empty value skips
    /// the room search.
    /// </summary>
    public static string currentClickRoomGUID = string.Empty; //当前点击进入3d时，所点击的房间guid
    public static string currentClickRoomPoints = string.Empty; //当前点击进入3d时，所点击的房间所有点位信息
    [HideInInspector]
    public static float yaoXianDefUVW = 200f;
    [HideInInspector]
    public static float yaoXianDefUVH = 100f;
    [HideInInspector]
    public static float boDaXianDefUVW = 400f;
    [HideInInspector]
    public static float boDaXianDefUVH = 100f;

    [HideInInspector]
    public static int newDizhuanID = 39307;
    [HideInInspector]
    public static string defaultSheDengType = "103";//默认射灯类型
    [HideInInspector]
    public static int defaultSheDengBrightness = 40000;//默认射灯亮度
    /// <summary>
    /// The color is stored as three numbers joined by underscores, the same form as
    /// defaultMianGuangColor.
    /// </summary>
    [HideInInspector]
    public static string defaultSheDengColor = "255_214_191";//默认射灯颜色
    [HideInInspector]
    public static string defaultMianGuangType = "201";//默认面光类型
    [HideInInspector]
    public static int defaultMianGuangBrightness = 10;//默认面光亮度
    [HideInInspector]
    public static string defaultMianGuangColor = "255_214_191";//默认面光颜色
    /// <summary>
    /// Default screen size of 1024 by 768.
    /// </summary>
    [HideInInspector]
    public static float iOSDefScreenWidth = 1024;
    [HideInInspector]
    public static float iOSDefScreenHeight = 768;

    public static GameObject cornerObj = null; //角落内部
    public static bool isUpDown = false; //是否是自动上下摆放功能  

    public static List<GameObject> overlapProductList = new List<GameObject>();//重叠产品列表
}
