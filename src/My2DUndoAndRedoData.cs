/*
 * Records one 2D undo or redo step: the step type, two points, and the room, wall, point, product,
 * door, window and hole objects involved. It also keeps lists of added and removed points, walls
 * and products, including the removed GameObjects. All lists start empty, so a new record can be
 * filled in without null checks, while single references start null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 2d撤销还原管理
/// </summary>
public class My2DUndoAndRedoData
{
    public string athenaJsonStr;
    /// <summary>
    /// Field initializers run before this body, so each list cleared here already exists;
    /// onCurrentProducts, currentRooms and currentRoomBodaXian are not cleared here but are also
    /// fresh empty lists.
    /// </summary>
    public My2DUndoAndRedoData()
    {
        this.addPoints.Clear();
        this.delPoints.Clear();
        this.addWalls.Clear();
        this.delWalls.Clear();
        this.delPointGObjs.Clear();
        this.delWallGObjs.Clear();
        this.delProducts.Clear();
        this.houseGroupProList.Clear();
    }

    public UndoOrRedoType type { get; set; }


    /// <summary>
    /// Vector3 is a struct, so both points default to (0, 0, 0) rather than null until set.
    /// </summary>
    public UnityEngine.Vector3 firstPoint;
    public UnityEngine.Vector3 secondPoint;

    
    #region 撤销还原的点点赋值的数据源

    // 撤销还原的墙点生成的点生成的点
    public RoomPointDto pointDto { get; set; }

    // 当前的创建的点
    public RoomPointDto currentPointDto { get; set; }

    // 当前拖动的墙
    public RoomWallDto currentWallDto { get; set; }

    // 当前的墙用于防止撤销还原的时候修改墙的时候老数据clone修改墙点
    public RoomWallDto wallDto { get; set; }

    // 撤销还原的墙点生成的点的房间规则
    public RoomDto roomDto { get; set; }

    // 当前的普通模型
    public RoomProductDto productDto { get; set; }

    // 房间内当前所有的门
    public RoomWallDoorDto doorDto { get; set; }

    // 房间内当前所有的窗户
    public RoomWallWindowDto winDto { get; set; }

    // 房间内当前所有的洞
    public RoomWallHoleDto holeDto { get; set; }
    //人物 
    public RoomProductDto beddingDto { get; set; }
    //最后一次选中的人物数据
    public RoomProductDto lastBeddingDto { get; set; }
    /// <summary>
    /// Stored as a plain string GUID rather than as a reference to a point object.
    /// </summary>
    public string drawRoomLastPointGUID;
    #endregion

    #region 撤销还原的数据集合和数据源

    // 添加的点JSON
    public List<RoomPointDto> addPoints=new List<RoomPointDto>();

    // 驳除的点JSON
    public List<RoomPointDto> delPoints = new List<RoomPointDto>();

    // 驳除的点的GameObject,方便撤销还原的时候为gameObject   transform是null的时候可以按照guid找回来
    public List<GameObject> delPointGObjs = new List<GameObject>();

    // 添加的墙JSON
    public List<RoomWallDto> addWalls = new List<RoomWallDto>();

    // 驳除的墙JSON
    public List<RoomWallDto> delWalls = new List<RoomWallDto>();

    // 驳除的墙的GameObject,方便撤销还原的时候为gameObject   transform是null的时候可以按照guid找回来
    public List<GameObject> delWallGObjs = new List<GameObject>();
    //删除的模型
    public List<RoomProductDto> delProducts = new List<RoomProductDto>();
    //联动的模型
    public List<HouseGroupProduct> houseGroupProList = new List<HouseGroupProduct>();

    //当前房间中，墙上的所有模型
    public List<RoomProductDto> onCurrentProducts = new List<RoomProductDto>();
    //当前房间
    public List<RoomDto> currentRooms = new List<RoomDto>();
    //当前房间的铺贴集合
    public List<BoDaXianDto> currentRoomBodaXian = new List<BoDaXianDto>();
    #endregion

    #region 摆设的集合
    /// <summary>
    /// These are singular counterparts to houseGroupProList, and both references start null.
    /// </summary>
    public HouseGroupProduct houseGroupPro { get; set; }

    public HouseProAround houseProAround { get; set; }
    #endregion

}
