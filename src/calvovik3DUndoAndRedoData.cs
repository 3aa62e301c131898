/*
 * Records one 3D undo or redo step: the step type with the product, door, window, hole, wall and
 * room involved, plus the removed products.
 */
using System.Collections.Generic;


/// <summary>
/// 3d撤销还原管理
/// </summary>
public class calvovik3DUndoAndRedoData
{
    #region 撤销还原的模型，门窗，洞的数据赋值
    // 当前的普通模型
    public RoomProductDto productDto { get; set; }

    public UndoOrRedoType entype { get; set; }

    // 房间内当前所有的门
    public RoomWallDoorDto doorDto { get; set; }

    // 房间内当前所有的窗户
    public RoomWallWindowDto winDto { get; set; }

    // 房间内当前所有的洞
    public RoomWallHoleDto holeDto { get; set; }

    public RoomWallDto wallDto { get; set; }

    public RoomDto roomDto { get; set; }
    public RoomProductDto beddingDto { get; set; }
    public RoomProductDto lastBeddingDto { get; set; }
    #endregion
    /// <summary>
    /// This is the only collection; it starts empty, while every other member starts null.
    /// </summary>
    public List<RoomProductDto> delProducts = new List<RoomProductDto>();

}
