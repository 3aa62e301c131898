/*
 * Keeps a bounded list of 3D edit steps for undo and redo and replays them onto the room data in
 * ShareMethods.currentProgramData and onto the 2D and 3D scene objects. fnSertPosAndRotData stores
 * a step that holds copies of the affected DTOs as they were before the change.
 * UndoOrRedoOperation moves a cursor over the list and hands the step to Undo or Redo, which
 * dispatch on the step type to one handler per kind of edit. Most handlers swap values between the
 * stored copy and the live data, so after a replay the step holds the state it just replaced and
 * the same handler can run again in the other direction. Furniture and door or window additions
 * and deletions instead flip DeleteStatus and show, hide or delete objects, choosing by the
 * direction passed in. After each change the undo and redo availability is sent to
 * CSencesController as JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 3D撤销和重复操作
/// </summary>


public class CHous3D_UndoAndRedo : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so callers that run before this component's Start see null.
    /// </summary>
    public static CHous3D_UndoAndRedo Instance = null;
	
	//撤销和重做最大个数
	private int maxUndoAndRedoNum = 20;

    //撤销和重做当前是第几步了
    //存入显示为为默认值
    private int curUndoAndRedoNum;

    //用于撤销和重做的存储列存储所有对3D操作事件
    public List<calvovik3DUndoAndRedoData> calvovik3DList = new List<calvovik3DUndoAndRedoData>();

    //撤销和重做一次的数据
    private calvovik3DUndoAndRedoData calvovikTest;

    /// <summary>
    /// Raised by every call to fnSertPosAndRotData; nothing in this class lowers it again.
    /// </summary>
    public static bool isRecordHave3D = false;

    private int nIndex;

    /// <summary>
    /// Deleting doors, windows and holes goes through this component, both when undoing an added
    /// opening and when redoing a deleted one.
    /// </summary>
    private ChangeDoorWin cChangeDoorWin;

    void Start()
    {
        Instance = this;
        // Needs a scene object named Initial that carries ChangeDoorWin; if GameObject.Find
        // returns null, the GetComponent call throws here and cChangeDoorWin stays unset.
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();

    }
    //销毁List里的场景物体
    // (the steps are dropped; the objects of products that they removed stay hidden)
    public void fnDestroyListAll()
    {
        calvovik3DList.Clear();
        // Resetting the cursor together with the list keeps it inside 0..Count. The shell's undo
        // and redo state is not resent here; only fnSertPosAndRotData and UndoOrRedoOperation send
        // it.
        curUndoAndRedoNum = 0;
    }
    /// <summary>
    /// 记录相关数据
    /// </summary>
    public void fnSertPosAndRotData(UndoOrRedoType enSort
    , RoomWallDto wallDto, RoomDto roomDto, RoomProductDto productDto, RoomWallDoorDto doorDto
    , RoomWallWindowDto winDto, RoomWallHoleDto holeDto, List<RoomProductDto> delProducts = null, RoomProductDto beddingDto = null)
    {
        ShareMethods.shareMethods.writeCurHouseLayoutData(); //3D新增墙无撤销保存
        isRecordHave3D = true;
        // As on the 2D side: a change after undone steps drops them, and the list keeps the last
        // maxUndoAndRedoNum steps. The record keeps copies of the data as it is before the change.
        calvovik3DList.RemoveRange(curUndoAndRedoNum, calvovik3DList.Count - curUndoAndRedoNum);
        // Only the DTO fields that the step's type uses need to be non-null, because each handler
        // reads wallDto, roomDto, productDto or the door, window and hole copies according to
        // entype. A null argument stays null through ?.Clone(). delProducts is stored without a
        // Clone call.
        calvovik3DList.Add(new calvovik3DUndoAndRedoData { entype = enSort, wallDto = wallDto?.Clone(), roomDto = roomDto?.Clone(), productDto = productDto?.Clone(),
            doorDto = doorDto?.Clone(), winDto = winDto?.Clone(), holeDto = holeDto?.Clone(), DeleteProducts = delProducts, beddingDto = beddingDto?.Clone() });
        // With the limit of 20, adding a 21st step drops index 0, so the oldest step can no longer
        // be undone and Count stays at 20.
        if (calvovik3DList.Count > maxUndoAndRedoNum)
            calvovik3DList.RemoveAt(0);
        // The cursor moves to the end, so canRedo is false after any new step.
        curUndoAndRedoNum = calvovik3DList.Count;
        setUndoRedoStatus();
    }

    // curUndoAndRedoNum counts the steps applied: undo reverses the last of them, redo applies the next.
    public void UndoOrRedoOperation(UndoOrRedoStatus status)
    {
        // Undo needs at least one applied step and redo needs a step past the cursor. A request
        // that fails its check changes nothing but still reaches the status call below.
        if (status == UndoOrRedoStatus.UndoStatus && curUndoAndRedoNum > 0)
        {
            // The step at cursor-1 is replayed before the decrement. Example: with 5 steps and the
            // cursor at 3, undo replays index 2 and leaves the cursor at 2.
            Undo(calvovik3DList[curUndoAndRedoNum - 1]);
            curUndoAndRedoNum--;
        }
        else if (status == UndoOrRedoStatus.RedoStatus && curUndoAndRedoNum < calvovik3DList.Count)
        {
            // The step at the cursor is replayed before the increment, so a redo right after an
            // undo hands the same step object back to its handler. Continuing the example, redo
            // replays index 2 again and restores the cursor to 3.
            Redo(calvovik3DList[curUndoAndRedoNum]);
            curUndoAndRedoNum++;
        }
        // Runs on every request, including ones that the checks above ignored, so the shell always
        // gets the current state.
        setUndoRedoStatus();
    }

    // Tells the shell whether undo and redo can be used, as the 2D side does.
    void setUndoRedoStatus()
    {
        // Example: with 4 steps and the cursor at 0 this gives canUndo false and canRedo true.
        // With the cursor at 4 it gives canUndo true and canRedo false.
        UndoRedoDisplayStatusData undoRedoStatus = new UndoRedoDisplayStatusData { canUndo = curUndoAndRedoNum > 0, canRedo = curUndoAndRedoNum < calvovik3DList.Count };
        // The flags are serialized with LitJson and passed to CSencesController as a string.
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(LitJson.JsonMapper.ToJson(undoRedoStatus));
    }

    /// <summary>
    /// For AddFurniture and DeleteFurniture steps, destroys the 3D and 2D objects of every live
    /// product entry that shares the step's gUID and is marked deleted (DeleteStatus 1). Entries
    /// that are not marked deleted keep their objects, and other step types are ignored.
    /// </summary>
    void DeleteProGObj(calvovik3DUndoAndRedoData _data)
    {
        if (_data.entype == UndoOrRedoType.DeleteFurniture)
        {
            // The whole product list is scanned without a break, so duplicate gUID entries are
            // each checked.
            foreach (RoomProductDto productDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_data.productDto.gUID == productDto.gUID)
                {
                    if (productDto.DeleteStatus == 1)
                    {
                        // Each object is destroyed only if its lookup finds it, so a product whose
                        // 2D or 3D object is already gone is handled without error.
                        GameObject pro3D = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
                        if (pro3D != null)
                            Destroy(pro3D);
                        GameObject pro2D = ShareMethods.GetProductGObj(_data.productDto.gUID);
                        if (pro2D != null)
                            Destroy(pro2D);
                    }
                }
            }
        }
        else if (_data.entype == UndoOrRedoType.AddFurniture)
        {
            // Same work as the DeleteFurniture branch above.
            foreach (RoomProductDto productDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_data.productDto.gUID == productDto.gUID)
                {
                    if(productDto.DeleteStatus == 1)
                    {
                        GameObject pro3D = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
                        if (pro3D != null)
                            Destroy(pro3D);
                        GameObject pro2D = ShareMethods.GetProductGObj(_data.productDto.gUID);
                        if (pro2D != null)
                            Destroy(pro2D);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dispatches a step that is being undone. The furniture, door and window add and delete cases
    /// and the TiJiaoXian and DingXian cases pass UndoStatus so the handler picks the reverse
    /// action. The other cases call swap-based handlers that take no direction. A type with no case
    /// here leaves the data and scene as they are, though UndoOrRedoOperation still moves the
    /// cursor.
    /// </summary>
    void Undo(calvovik3DUndoAndRedoData _data)
    {
#region
        switch (_data.entype)
        {
            // Floor, ceiling and wall texture steps pass only the stored room or wall copy; the
            // handler swaps its values with the live room or wall.
            case UndoOrRedoType.AddFloor:
                UndoOrRedoAddFloor(_data.roomDto);
                break;
            case UndoOrRedoType.AddTianHuaBan:
                UndoOrRedoAddTianHuaBan(_data.roomDto);
                break;
            case UndoOrRedoType.AddWallTexture:
                UndoOrRedoAddWallTexture(_data.wallDto);
                break;
            case UndoOrRedoType.AddFurniture:
                UndoOrRedoAddFurniture(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.AddDoorOrWin:
                UndoOrRedoAddDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DeleteDoorOrWin:
                UndoOrRedoDeleteDoorOrWin(UndoOrRedoStatus.UndoStatus,_data);
                break;
            case UndoOrRedoType.MoveDoorOrWin:
                UndoOrRedoChangeWinAndDoor(_data);
                break;
            case UndoOrRedoType.ChangeDoorOrWin:
                UndoOrRedoChangeSizeWinAndDoorHole(_data);
                break;
            case UndoOrRedoType.MirrorDoorOrWin:
                UndoOrRedoMirrorWinAndDoor(_data);
                break;
            case UndoOrRedoType.ChangeZaoXingQiang:
                UndoOrRedoChangeSizeZaoXingQiang(_data);
                break;
            case UndoOrRedoType.ChangeSuCai:
                UndoOrRedoChangeSizeSuCai(_data);
                break;
            case UndoOrRedoType.ChangeDiaoDing:
                UndoOrRedoChangeSizeDiaoDing(_data);
                break;
            // Move, rotation and mirror steps share one handler, which re-applies position and
            // flip for all three and the angle only for rotation steps.
            case UndoOrRedoType.MoveFurniture:
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.RotationFurniture:
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MirrorFurniture:
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DeleteFurniture:
                UndoOrRedoDeleteFurniture(UndoOrRedoStatus.UndoStatus,_data);
                break;
            // The four A and B TiJiaoXian and DingXian variants share one handler, which tells
            // them apart by entype.
            case UndoOrRedoType.AddMeshATiJiaoXian:
            case UndoOrRedoType.AddMeshBTiJiaoXian:
            case UndoOrRedoType.AddMeshADingXian:
            case UndoOrRedoType.AddMeshBDingXian:
                UndoOrRedoAddTiJiaoXianOrDingXianHeight(UndoOrRedoStatus.UndoStatus,_data);
                break;
            case UndoOrRedoType.ChangeMeshATiJiaoXianTexture:
            case UndoOrRedoType.ChangeMeshBTiJiaoXianTexture:
            case UndoOrRedoType.ChangeMeshADingXianTexture:
            case UndoOrRedoType.ChangeMeshBDingXianTexture:
                UndoOrRedoChangeTiJiaoXianOrDingXianTexture(UndoOrRedoStatus.UndoStatus,_data);
                break;
            case UndoOrRedoType.ChangeMeshATiJiaoXianHeight:
            case UndoOrRedoType.ChangeMeshBTiJiaoXianHeight:
            case UndoOrRedoType.ChangeMeshADingXianHeight:
            case UndoOrRedoType.ChangeMeshBDingXianHeight:
                UndoOrRedoChangeTiJiaoXianOrDingXianHeight(UndoOrRedoStatus.UndoStatus,_data);
                break;
            case UndoOrRedoType.DeleteMeshATiJiaoXian:
            case UndoOrRedoType.DeleteMeshBTiJiaoXian:
            case UndoOrRedoType.DeleteMeshADingXian:
            case UndoOrRedoType.DeleteMeshBDingXian:
                UndoOrRedoDeleteTiJiaoXianOrDingXian(UndoOrRedoStatus.UndoStatus, _data);
                break;
        }
#endregion
    }

    /// <summary>
    /// Mirrors Undo case for case and passes RedoStatus wherever a handler takes a direction. The
    /// swap-based handlers are called the same way in both, because after the previous replay the
    /// step already holds the state to go back to.
    /// </summary>
    void Redo(calvovik3DUndoAndRedoData _data)
    {
        switch (_data.entype)
        {
            case UndoOrRedoType.AddFloor:
                UndoOrRedoAddFloor(_data.roomDto);
                break;
            case UndoOrRedoType.AddTianHuaBan:
                UndoOrRedoAddTianHuaBan(_data.roomDto);
                break;
            case UndoOrRedoType.AddWallTexture:
                UndoOrRedoAddWallTexture(_data.wallDto);
                break;
            case UndoOrRedoType.AddFurniture:
                UndoOrRedoAddFurniture(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.AddDoorOrWin:
                UndoOrRedoAddDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DeleteDoorOrWin:
                UndoOrRedoDeleteDoorOrWin(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.MoveDoorOrWin:
                UndoOrRedoChangeWinAndDoor(_data);
                break;
            case UndoOrRedoType.ChangeDoorOrWin:
                UndoOrRedoChangeSizeWinAndDoorHole(_data);
                break;
            case UndoOrRedoType.MirrorDoorOrWin:
                UndoOrRedoMirrorWinAndDoor(_data);
                break;
            case UndoOrRedoType.ChangeZaoXingQiang:
                UndoOrRedoChangeSizeZaoXingQiang(_data);
                break;
            case UndoOrRedoType.ChangeSuCai:
                UndoOrRedoChangeSizeSuCai(_data);
                break;
            case UndoOrRedoType.ChangeDiaoDing:
                UndoOrRedoChangeSizeDiaoDing(_data);
                break;
            case UndoOrRedoType.MoveFurniture:
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.RotationFurniture:
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MirrorFurniture:
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DeleteFurniture:
                UndoOrRedoDeleteFurniture(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.AddMeshATiJiaoXian:
            case UndoOrRedoType.AddMeshBTiJiaoXian:
            case UndoOrRedoType.AddMeshADingXian:
            case UndoOrRedoType.AddMeshBDingXian:
                UndoOrRedoAddTiJiaoXianOrDingXianHeight(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.ChangeMeshATiJiaoXianTexture:
            case UndoOrRedoType.ChangeMeshBTiJiaoXianTexture:
            case UndoOrRedoType.ChangeMeshADingXianTexture:
            case UndoOrRedoType.ChangeMeshBDingXianTexture:
                UndoOrRedoChangeTiJiaoXianOrDingXianTexture(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.ChangeMeshATiJiaoXianHeight:
            case UndoOrRedoType.ChangeMeshBTiJiaoXianHeight:
            case UndoOrRedoType.ChangeMeshADingXianHeight:
            case UndoOrRedoType.ChangeMeshBDingXianHeight:
                UndoOrRedoChangeTiJiaoXianOrDingXianHeight(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.DeleteMeshATiJiaoXian:
            case UndoOrRedoType.DeleteMeshBTiJiaoXian:
            case UndoOrRedoType.DeleteMeshADingXian:
            case UndoOrRedoType.DeleteMeshBDingXian:
                UndoOrRedoDeleteTiJiaoXianOrDingXian(UndoOrRedoStatus.RedoStatus, _data);
                break;
        }
    }

    /// <summary>
    /// Replays an AddMesh step for the A or B side of a wall. Redo builds the TiJiaoXian or
    /// DingXian object if none exists and applies its texture, and undo deletes the object. The
    /// stored height is read first and then overwritten with the height in the wall data from
    /// ShareMethods.GetWallDataByGUID, so the step keeps the other state for the next replay.
    /// </summary>
    void UndoOrRedoAddTiJiaoXianOrDingXianHeight(UndoOrRedoStatus status,calvovik3DUndoAndRedoData _data)
    {
        int height = 0;
        RoomWallDto _wallDto = _data.wallDto;
        RoomWallDto beforeWallDto = ShareMethods.GetWallDataByGUID(_wallDto.gUID);
        GameObject wallParent = ShareMethods.getWallObjectByGUID(_wallDto.gUID);
        GameObject itemParent = null;
        GameObject mesh = null;
        string meshName = null;
        Products itemProducts = null;
        bool isTiJiaoXian = true;

        // Each case picks its object by wall gUID, side letter and kind. For example, gUID w1 with
        // AddMeshBDingXian looks for w1_b_dingxian under GlobalObject.dingxianParent and uses the
        // wall child wallmesh_b as the mesh.
        switch (_data.entype)
        {
            case UndoOrRedoType.AddMeshATiJiaoXian:
                height = _wallDto.WallMeshATiJiaoXianHeight;
                itemParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent,_wallDto.gUID+"_a_tijiaoxian");
                _wallDto.WallMeshATiJiaoXianHeight = beforeWallDto.WallMeshATiJiaoXianHeight;
                meshName = beforeWallDto.gUID+"_a";
                mesh = ShareMethods.GetSubGameObjectBySubName(wallParent,"wallmesh_a");
                // The product comes from the stored ID. Its FloorTexturedownloadURL supplies the
                // texture applied below, so redo needs this lookup to return a product.
                itemProducts = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshATiJiaoXianID);
                isTiJiaoXian = true;
                break;
            case UndoOrRedoType.AddMeshBTiJiaoXian:
                height = _wallDto.WallMeshBTiJiaoXianHeight;
                itemParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent,_wallDto.gUID+"_b_tijiaoxian");
                _wallDto.WallMeshBTiJiaoXianHeight = beforeWallDto.WallMeshBTiJiaoXianHeight;
                meshName = beforeWallDto.gUID+"_b";
                mesh = ShareMethods.GetSubGameObjectBySubName(wallParent,"wallmesh_b");
                itemProducts = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshBTiJiaoXianID);
                isTiJiaoXian = true;
                break;
            case UndoOrRedoType.AddMeshADingXian:
                height = _wallDto.WallMeshADingXianHeight;
                itemParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent,_wallDto.gUID+"_a_dingxian");
                _wallDto.WallMeshADingXianHeight = beforeWallDto.WallMeshADingXianHeight;
                meshName = beforeWallDto.gUID+"_a";
                mesh = ShareMethods.GetSubGameObjectBySubName(wallParent,"wallmesh_a");
                itemProducts = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshADingXianID);
                isTiJiaoXian = false;
                break;
            case UndoOrRedoType.AddMeshBDingXian:
                height = _wallDto.WallMeshBDingXianHeight;
                itemParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent,_wallDto.gUID+"_b_dingxian");
                _wallDto.WallMeshBDingXianHeight = beforeWallDto.WallMeshBDingXianHeight;
                meshName = beforeWallDto.gUID+"_b";
                mesh = ShareMethods.GetSubGameObjectBySubName(wallParent,"wallmesh_b");
                itemProducts = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshBDingXianID);
                isTiJiaoXian = false;
                break;
        }
        if (status == UndoOrRedoStatus.RedoStatus)
        {
            // An object already present under the parent is reused, so redo does not build a
            // second one for the same wall side.
            if (itemParent == null)
            {
                if (isTiJiaoXian)
                {
                    // Built with the height read from the step before it was overwritten.
                    // itemParent receives the new object, so the texture download below targets
                    // it.
                    CHouse3D_DragObject.current.CreateTiJiaoXianGObj(beforeWallDto, meshName, mesh, itemProducts, height, out itemParent,false);
                }
                else
                {
                    CHouse3D_DragObject.current.CreateDingXianGObj(beforeWallDto, meshName, mesh, itemProducts, height, out itemParent,false);
                }
            }
            // The download completes through DownLoadWallTextureCallBacks, which puts the texture
            // on itemParent's renderer only when a texture arrives.
            DownloadManage.downloadManage.downloadTestureAsset2(itemProducts.FloorTexturedownloadURL, 0, null, 0, null, 0, DownLoadWallTextureCallBacks, itemParent, itemProducts);
        }
        else
        {
            // CHouse3D deletes whatever object is set as curTiJiaoXianAndDingXian, so it has to be
            // set before the call.
            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = itemParent;
            CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
        }
    }

    /// <summary>
    /// Swaps the TiJiaoXian or DingXian texture ID of one wall side between the step and the wall
    /// data, then loads the texture of the ID that became live. The direction argument is not read,
    /// so undo and redo do the same swap. Example: step ID X and wall ID Y become wall X and step
    /// Y, and the next replay swaps them back.
    /// </summary>
    void UndoOrRedoChangeTiJiaoXianOrDingXianTexture(UndoOrRedoStatus status,calvovik3DUndoAndRedoData _data)
    {
        string tempTextureId = "0";
        RoomWallDto _wallDto = _data.wallDto;
        RoomWallDto BeforeWallDto = ShareMethods.GetWallDataByGUID(_wallDto.gUID);
        GameObject itemObj = null;
        Products curProd = null;
        switch (_data.entype)
        {
            case UndoOrRedoType.ChangeMeshATiJiaoXianTexture:
                tempTextureId = _wallDto.WallMeshATiJiaoXianID;
                itemObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent,_wallDto.gUID+"_a_tijiaoxian");
                _wallDto.WallMeshATiJiaoXianID = BeforeWallDto.WallMeshATiJiaoXianID;
                BeforeWallDto.WallMeshATiJiaoXianID = tempTextureId;
                // The product is looked up from tempTextureId, the ID that has just been written
                // to the wall data.
                curProd = CSencesController.Instance.fnGetProducts(tempTextureId);
                break;
            case UndoOrRedoType.ChangeMeshBTiJiaoXianTexture:
                tempTextureId = _wallDto.WallMeshBTiJiaoXianID;
                itemObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent,_wallDto.gUID+"_b_tijiaoxian");
                _wallDto.WallMeshBTiJiaoXianID = BeforeWallDto.WallMeshBTiJiaoXianID;
                BeforeWallDto.WallMeshBTiJiaoXianID = tempTextureId;
                curProd = CSencesController.Instance.fnGetProducts(tempTextureId);
                break;
            case UndoOrRedoType.ChangeMeshADingXianTexture:
                tempTextureId = _wallDto.WallMeshADingXianID;
                itemObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent,_wallDto.gUID+"_a_dingxian");
                _wallDto.WallMeshADingXianID = BeforeWallDto.WallMeshADingXianID;
                BeforeWallDto.WallMeshADingXianID = tempTextureId;
                curProd = CSencesController.Instance.fnGetProducts(tempTextureId);
                break;
            case UndoOrRedoType.ChangeMeshBDingXianTexture:
                tempTextureId = _wallDto.WallMeshBDingXianID;
                itemObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent,_wallDto.gUID+"_b_dingxian");
                _wallDto.WallMeshBDingXianID = BeforeWallDto.WallMeshBDingXianID;
                BeforeWallDto.WallMeshBDingXianID = tempTextureId;
                curProd = CSencesController.Instance.fnGetProducts(tempTextureId);
                break;
        }
        // curProd must be found for the step's type, because its download URL is read without a
        // null check; the texture lands on itemObj through the shared callback.
        DownloadManage.downloadManage.downloadTestureAsset2(curProd.FloorTexturedownloadURL, 0, null, 0, null, 0, DownLoadWallTextureCallBacks, itemObj, curProd);
    }
    /// <summary>
    /// Reads the stored height of one TiJiaoXian or DingXian, writes the wall data's height into
    /// the step and passes the stored height to CHouse3D.ChangeTiJiaoXianAndDingXianHeight for the
    /// selected object. The wall data's own height field is not written here. Undo and redo run the
    /// same steps.
    /// </summary>
    void UndoOrRedoChangeTiJiaoXianOrDingXianHeight(UndoOrRedoStatus status,calvovik3DUndoAndRedoData _data)
    {
        int height = 0;
        RoomWallDto _wallDto = _data.wallDto;
        RoomWallDto BeforeWallDto = ShareMethods.GetWallDataByGUID(_wallDto.gUID);
        GameObject itemObj = null;
        switch (_data.entype)
        {
            case UndoOrRedoType.ChangeMeshATiJiaoXianHeight:
                height = _wallDto.WallMeshATiJiaoXianHeight;
                itemObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent,_wallDto.gUID+"_a_tijiaoxian");
                _wallDto.WallMeshATiJiaoXianHeight = BeforeWallDto.WallMeshATiJiaoXianHeight;
                break;
            case UndoOrRedoType.ChangeMeshBTiJiaoXianHeight:
                height = _wallDto.WallMeshBTiJiaoXianHeight;
                itemObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent,_wallDto.gUID+"_b_tijiaoxian");
                _wallDto.WallMeshBTiJiaoXianHeight = BeforeWallDto.WallMeshBTiJiaoXianHeight;
                break;
            case UndoOrRedoType.ChangeMeshADingXianHeight:
                height = _wallDto.WallMeshADingXianHeight;
                itemObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent,_wallDto.gUID+"_a_dingxian");
                _wallDto.WallMeshADingXianHeight = BeforeWallDto.WallMeshADingXianHeight;
                break;
            case UndoOrRedoType.ChangeMeshBDingXianHeight:
                height = _wallDto.WallMeshBDingXianHeight;
                itemObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent,_wallDto.gUID+"_b_dingxian");
                _wallDto.WallMeshBDingXianHeight = BeforeWallDto.WallMeshBDingXianHeight;
                break;
        }
        // The height change applies to the object set as current, so it is set first.
        CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = itemObj;
        CHouse3D.cHouse3D.ChangeTiJiaoXianAndDingXianHeight(height,false);
    }
    /// <summary>
    /// The inverse of the AddMesh handler: redo deletes the TiJiaoXian or DingXian object again,
    /// and undo rebuilds it from the wall data with the stored height and re-applies its texture.
    /// The lookups by name and the height swap work the same way as for AddMesh steps.
    /// </summary>
    void UndoOrRedoDeleteTiJiaoXianOrDingXian(UndoOrRedoStatus status,calvovik3DUndoAndRedoData _data)
    {
        int height = 0;
        RoomWallDto _wallDto = _data.wallDto;
        RoomWallDto beforeWallDto = ShareMethods.GetWallDataByGUID(_wallDto.gUID);
        GameObject wallParent = ShareMethods.getWallObjectByGUID(_wallDto.gUID);
        GameObject itemParent = null;
        GameObject mesh = null;
        string meshName = null;
        Products itemProducts = null;
        bool isTiJiaoXian = true;
        switch (_data.entype)
        {
            case UndoOrRedoType.DeleteMeshATiJiaoXian:
                height = _wallDto.WallMeshATiJiaoXianHeight;
                itemParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent,_wallDto.gUID+"_a_tijiaoxian");
                _wallDto.WallMeshATiJiaoXianHeight = beforeWallDto.WallMeshATiJiaoXianHeight;
                meshName = beforeWallDto.gUID+"_a";
                mesh = ShareMethods.GetSubGameObjectBySubName(wallParent,"wallmesh_a");
                itemProducts = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshATiJiaoXianID);
                isTiJiaoXian = true;
                break;
            case UndoOrRedoType.DeleteMeshBTiJiaoXian:
                height = _wallDto.WallMeshBTiJiaoXianHeight;
                itemParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent,_wallDto.gUID+"_b_tijiaoxian");
                _wallDto.WallMeshBTiJiaoXianHeight = beforeWallDto.WallMeshBTiJiaoXianHeight;
                meshName = beforeWallDto.gUID+"_b";
                mesh = ShareMethods.GetSubGameObjectBySubName(wallParent,"wallmesh_b");
                itemProducts = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshBTiJiaoXianID);
                isTiJiaoXian = true;
                break;
            case UndoOrRedoType.DeleteMeshADingXian:
                height = _wallDto.WallMeshADingXianHeight;
                itemParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent,_wallDto.gUID+"_a_dingxian");
                _wallDto.WallMeshADingXianHeight = beforeWallDto.WallMeshADingXianHeight;
                meshName = beforeWallDto.gUID+"_a";
                mesh = ShareMethods.GetSubGameObjectBySubName(wallParent,"wallmesh_a");
                itemProducts = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshADingXianID);
                isTiJiaoXian = false;
                break;
            case UndoOrRedoType.DeleteMeshBDingXian:
                height = _wallDto.WallMeshBDingXianHeight;
                itemParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent,_wallDto.gUID+"_b_dingxian");
                _wallDto.WallMeshBDingXianHeight = beforeWallDto.WallMeshBDingXianHeight;
                meshName = beforeWallDto.gUID+"_b";
                mesh = ShareMethods.GetSubGameObjectBySubName(wallParent,"wallmesh_b");
                itemProducts = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshBDingXianID);
                isTiJiaoXian = false;
                break;
        }
        if (status == UndoOrRedoStatus.RedoStatus)
        {
            // Deletion goes through CHouse3D's current-object path, as in the AddMesh undo.
            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = itemParent;
            CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
        }
        else
        {
            if (isTiJiaoXian)
            {
                // itemParent is replaced by the newly built object, so the texture download below
                // goes onto it.
                CHouse3D_DragObject.current.CreateTiJiaoXianGObj(beforeWallDto, meshName, mesh, itemProducts, height, out itemParent,false);
            }
            else
            {
                CHouse3D_DragObject.current.CreateDingXianGObj(beforeWallDto, meshName, mesh, itemProducts, height, out itemParent,false);
            }
            DownloadManage.downloadManage.downloadTestureAsset2(itemProducts.FloorTexturedownloadURL, 0, null, 0, null, 0, DownLoadWallTextureCallBacks, itemParent, itemProducts);
        }
    }

    /// <summary>
    /// Download callback for TiJiaoXian and DingXian textures. A null texture leaves the material
    /// as it was. Otherwise obj needs a Renderer, whose material takes the texture.
    /// </summary>
    void DownLoadWallTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        if (texture != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = texture;
        }
    }

    /// <summary>
    /// Replays a move, rotation or mirror step for one piece of furniture. The stored coordinate,
    /// flip status, angle and marginFloor are read first. The step's coordinate, flip and angle are
    /// then overwritten with the live entry's, and the object is placed, rotated and mirrored to
    /// the values read at the start.
    /// </summary>
    void UndoOrRedoChangeFurniture(UndoOrRedoStatus status, calvovik3DUndoAndRedoData _data)
    {
        GameObject product3D = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
        // coordinate holds x and z joined by an underscore. For example, 1200_3400 gives x 1200
        // and z 3400, each divided by ShareMethods.exceptNum when placed below.
        string[] beforeCoordinate = _data.productDto.coordinate.Split('_');
        string beforeFlipStatus = _data.productDto.FlipStatus;
        double beforeAngle = _data.productDto.angle;
        double beforeMarginfloor = _data.productDto.marginFloor;
        // A step with beddingDto also moves the matching live, non-deleted product, and that
        // product's record takes part in the same swap of coordinate, flip and angle.
        if (_data.beddingDto != null)
        {
            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // Entries marked deleted are skipped, so a removed product with the same gUID is
                // not picked up.
                if (item.DeleteStatus != 1)
                {
                    if (item.gUID == _data.beddingDto.gUID)
                    {
                        print("xxxx = " + item.gUID);
                        _data.beddingDto.coordinate = item.coordinate;
                        _data.beddingDto.FlipStatus = item.FlipStatus;
                        // The stored bedding angle is saved before the record is overwritten,
                        // because the rotation below needs it.
                        double beddingAngle = _data.beddingDto.angle;
                        _data.beddingDto.angle = item.angle;
                        GameObject beddingpro = ShareMethods.GetProduct3DGObj(_data.beddingDto.gUID);
                        if (beddingpro != null)
                        {
                            // The bedding is placed at the furniture's stored x and z and keeps
                            // its own height. CHouse2D.MoveProductEnd is then called with the
                            // moved object.
                            beddingpro.transform.localPosition = new Vector3(float.Parse(beforeCoordinate[0]) / ShareMethods.exceptNum, beddingpro.transform.localPosition.y, float.Parse(beforeCoordinate[1]) / ShareMethods.exceptNum);
                            CHouse2D.cHouse2D.MoveProductEnd(beddingpro, true);
                            if (_data.entype == UndoOrRedoType.RotationFurniture)
                            {
                                if (status == UndoOrRedoStatus.UndoStatus)
                                {
                                    // Undo sets the angle directly through UndoRotateProduct, and
                                    // redo goes through ChangeProduct.fnRotateProduct.
                                    UndoRotateProduct(beddingpro, beddingAngle);
                                }
                                else
                                {
                                    ChangeProduct.Instance.fnRotateProduct(beddingpro, beddingAngle, true, false);
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            // lastBeddingDto ties the step to another product. Undo shows it again, clears its
            // deleted mark and points the product named by productDto.BeddingGUID back at it. Redo
            // hides it, marks it deleted and points that product at this step's product.
            if (_data.lastBeddingDto != null)
            {
                // The 2D and 3D objects and both DTO lookups must all succeed here, because each
                // result is used without a null check.
                GameObject beddingpro = ShareMethods.GetProductGObj(_data.lastBeddingDto.gUID);
                beddingpro.SetActive(true);
                GameObject beddingpro3D = ShareMethods.GetProduct3DGObj(_data.lastBeddingDto.gUID);
                beddingpro3D.SetActive(true);
                RoomProductDto lastBeddingDto = ShareMethods.GetProductDataByGUID(_data.lastBeddingDto.gUID);
                lastBeddingDto.DeleteStatus = 0;
                RoomProductDto currDto = ShareMethods.GetProductDataByGUID(_data.productDto.BeddingGUID);
                currDto.BeddingGUID = lastBeddingDto.gUID;
            }
        }
        else
        {
            if(_data.lastBeddingDto != null)
            {
                GameObject beddingpro = ShareMethods.GetProductGObj(_data.lastBeddingDto.gUID);
                beddingpro.SetActive(false);
                GameObject beddingpro3D = ShareMethods.GetProduct3DGObj(_data.lastBeddingDto.gUID);
                beddingpro3D.SetActive(false);
                RoomProductDto lastBeddingDto = ShareMethods.GetProductDataByGUID(_data.lastBeddingDto.gUID);
                lastBeddingDto.DeleteStatus = 1;
                RoomProductDto currDto = ShareMethods.GetProductDataByGUID(_data.productDto.BeddingGUID);
                currDto.BeddingGUID = _data.productDto.gUID;
            }
        }
        // Refreshes the step with the live coordinate, flip and angle so the next replay can
        // return to them. marginFloor in the step is left as stored.
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item.DeleteStatus != 1)
            {
                if (item.gUID == _data.productDto.gUID)
                {
                    print("xxxx = " + item.gUID);
                    _data.productDto.coordinate = item.coordinate;
                    _data.productDto.FlipStatus = item.FlipStatus;
                    _data.productDto.angle = item.angle;
                    break;
                }
            }
        }
		// The height comes from the stored marginFloor, with the same division by exceptNum as x
		// and z.
		product3D.transform.localPosition = new Vector3(float.Parse(beforeCoordinate[0]) / ShareMethods.exceptNum, (float)beforeMarginfloor / ShareMethods.exceptNum, float.Parse(beforeCoordinate[1]) / ShareMethods.exceptNum);
        CHouse2D.cHouse2D.MoveProductEnd(product3D, true);
        print("Pos = " + product3D.transform.localPosition);
        if (_data.entype == UndoOrRedoType.RotationFurniture)
        {
            if (status == UndoOrRedoStatus.UndoStatus)
            {
                UndoRotateProduct(product3D, beforeAngle);
            }
            else
            {
                ChangeProduct.Instance.fnRotateProduct(product3D, beforeAngle, true, false);
            }
        }
        // The stored flip status is re-applied for every furniture step that reaches this handler,
        // not only for mirror steps.
        ChangeProduct.Instance.FurnitureMirrorImage(beforeFlipStatus, product3D, true, false);
    }

    /// <summary>
    /// Sets an angle without going through ChangeProduct. The 3D object's first child turns about
    /// y, the 2D object turns about z, and the product DTO takes the 2D angle. Unity reports
    /// localEulerAngles in the range 0 to 360, so an angle of -90 is stored as 270.
    /// </summary>
    void UndoRotateProduct(GameObject proObj, double angle)
    {
        if (proObj == null)
            return;
        // getXNT returns the object that carries FurnitureInfo3D. Its myProGUID finds the 2D
        // object, and GetMyProductDto gives the DTO to update.
        GameObject xnt = CHouse3D_Drag.getXNT(proObj);
        FurnitureInfo3D info3D = xnt.GetComponent<FurnitureInfo3D>();
        proObj.transform.GetChild(0).localEulerAngles = new Vector3(0, (float)angle, 0);
        GameObject pg = ShareMethods.GetProductGObj(info3D.myProGUID);
        pg.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)angle));
        info3D.GetMyProductDto().angle = pg.transform.localEulerAngles.z;
    }

    /// <summary>
    /// Chooses between removing an added product (undo) and bringing it back (redo).
    /// </summary>
    void UndoOrRedoAddFurniture(UndoOrRedoStatus status,calvovik3DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoAddFurniture(_data);
        }
        else if(status == UndoOrRedoStatus.RedoStatus)
        {
            RedoAddFurniture(_data);
        }
    }

    /// <summary>
    /// Marks the live entry with the step's gUID as deleted and removes its scene object. When no
    /// 3D object exists yet, the entries for that gUID are dropped from the three loading
    /// dictionaries of DownloadAndCreateAssect instead.
    /// </summary>
    private void UndoAddFurniture(calvovik3DUndoAndRedoData data)
    {
        RoomProductDto _product = data.productDto;
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_product.gUID == item.gUID)
            {
                item.DeleteStatus = 1;
                // For category 3175 with a BeddingGUID longer than 5 characters, the product named
                // by BeddingGUID loses its link to this one. When the step has lastBeddingDto, the
                // link and the visible objects go back to that product.
                if (_product.categoryID == 3175 && _product.BeddingGUID != null && _product.BeddingGUID.Length > 5)
                {
                    RoomProductDto currentPro = ShareMethods.GetProductDataByGUID(_product.BeddingGUID);
                    if (currentPro != null)
                        currentPro.BeddingGUID = null;
                    if (data.lastBeddingDto != null)
                    {
                        currentPro.BeddingGUID = data.lastBeddingDto.gUID;
                        GameObject pg = ShareMethods.GetProductGObj(data.lastBeddingDto.gUID);
                        pg.SetActive(true);
                        GameObject pg3D = ShareMethods.GetProduct3DGObj(data.lastBeddingDto.gUID);
                        pg3D.SetActive(true);
                    }
                }
                // The 3D object is looked up after the deleted mark is set, and then
                // ChangeProduct.DeleteFurniture is called with the same flags used by the delete
                // redo.
                GameObject _product3DGObj = ShareMethods.GetProduct3DGObj(item.gUID);
                if (_product3DGObj != null)
                {
                    ChangeProduct.Instance.DeleteFurniture(_product3DGObj, false, true);
                }
                else
                {
                    // With no 3D object, the gUID is removed from the 2D and 3D loading-box
                    // dictionaries and from waitingLoadDic.
                    DownloadBoxExtensions.Destroy(DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic, _product.gUID);
                    DownloadBoxExtensions.Destroy(DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic, _product.gUID);
                    DownloadBoxExtensions.Destroy(DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic, _product.gUID);
                }
            }
            else
            {

            }
        }
    }

    /// <summary>
    /// Clears the deleted mark on the live entry and reactivates its 3D and 2D objects where they
    /// are found. Nothing is rebuilt here, so objects that no longer exist stay missing.
    /// </summary>
    void RedoAddFurniture(calvovik3DUndoAndRedoData data)
    {
        RoomProductDto _product = data.productDto;
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_product.gUID == item.gUID)
            {
                item.DeleteStatus = 0;
                GameObject _product3DGObj = ShareMethods.GetProduct3DGObj(item.gUID);
                if (_product3DGObj != null)
                {
                    _product3DGObj.SetActive(true);
                }
                GameObject _productGObj = ShareMethods.GetProductGObj(item.gUID);
                // Unity's bool conversion on a GameObject is false both for null and for a
                // destroyed object, so either case is skipped.
                if (_productGObj)
                {
                    _productGObj.SetActive(true);
                }
                // Reverses the category 3175 branch of UndoAddFurniture: the product named by
                // BeddingGUID points at this product again, and the lastBeddingDto objects are
                // hidden.
                if (_product.categoryID == 3175 && _product.BeddingGUID != null && _product.BeddingGUID.Length > 5)
                {
                    RoomProductDto currentPro = ShareMethods.GetProductDataByGUID(_product.BeddingGUID);
                    if (currentPro != null)
                        currentPro.BeddingGUID = _product.gUID;
                    if (data.lastBeddingDto != null)
                    {
                        GameObject pg = ShareMethods.GetProductGObj(data.lastBeddingDto.gUID);
                        pg.SetActive(false);
                        GameObject pg3D = ShareMethods.GetProduct3DGObj(data.lastBeddingDto.gUID);
                        pg3D.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undo restores the deleted product and redo deletes it again. Only the step's productDto is
    /// used.
    /// </summary>
    void UndoOrRedoDeleteFurniture(UndoOrRedoStatus status,calvovik3DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDeleteFurniture(_data.productDto);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeleteFurniture(_data.productDto);
        }
    }

    /// <summary>
    /// Clears DeleteStatus on each live entry with the same gUID and reactivates whichever of its
    /// 3D and 2D objects are still found. A null DTO or a null list entry is skipped.
    /// </summary>
    void UndoDeleteFurniture(RoomProductDto _proData)
    {
        if (_proData != null)
        {
            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (item != null)
                {
                    if (_proData.gUID == item.gUID)
                    {
                        item.DeleteStatus = 0;
                        GameObject _product3DGObj = ShareMethods.GetProduct3DGObj(item.gUID);
                        if (_product3DGObj != null)
                        {
                            _product3DGObj.SetActive(true);
                        }
                        GameObject _productGObj = ShareMethods.GetProductGObj(item.gUID);
                        if (_productGObj)
                        {
                            _productGObj.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks each live entry with the step's gUID as deleted and removes its 3D object through
    /// ChangeProduct.DeleteFurniture when it is found. The 2D object is not touched here.
    /// </summary>
    void RedoDeleteFurniture(RoomProductDto _proData)
    {
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_proData.gUID == item.gUID)
            {
                item.DeleteStatus = 1;
                GameObject _product3DGObj = ShareMethods.GetProduct3DGObj(item.gUID);
                if (_product3DGObj != null)
                {
                    ChangeProduct.Instance.DeleteFurniture(_product3DGObj, false, true);
                }
            }
            else
            {
            }
        }
    }

    /// <summary>
    /// Undo deletes the added opening and redo restores it. The door, window and hole copies are
    /// checked in that order, and the first non-null one decides which opening is used.
    /// </summary>
    void UndoOrRedoAddDoorOrWin(UndoOrRedoStatus status, calvovik3DUndoAndRedoData _data)
    {
        if(status == UndoOrRedoStatus.UndoStatus)
        {
            UndoAddDoorOrWin(_data.doorDto, _data.winDto, _data.holeDto);
        }
        else if(status == UndoOrRedoStatus.RedoStatus)
        {
            RedoAddDoorOrWin(_data.doorDto, _data.winDto, _data.holeDto);
        }
    }

    /// <summary>
    /// Picks the gUID of the added opening, with door before window before hole, and deletes it
    /// through ChangeDoorWin without recording a new step.
    /// </summary>
    void UndoAddDoorOrWin(RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto)
    {
        string deleteGUID = string.Empty;
        if (_doorDto != null)
        {
            deleteGUID = _doorDto.gUID;
        }
        else if (_winDto != null)
        {
            deleteGUID = _winDto.gUID;
        }
        else if (_holeDto != null)
        {
            deleteGUID = _holeDto.gUID;
        }
        cChangeDoorWin.delete_DoorAndWindow(deleteGUID, false);
        // A gUID still present in waitingLoadDic is removed from it as well.
        if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(deleteGUID))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Remove(deleteGUID);
        }
    }

    /// <summary>
    /// Finds the live door, window or hole in its wall by gUID, clears DeleteStatus and reactivates
    /// its objects. A door or window has a 2D object under its gUID and a 3D one under the gUID
    /// plus _3D, both fetched with GetWinAndDoor2DGObj. A hole has one object, fetched with
    /// GetWinAndDoor3DGObj.
    /// </summary>
    void RedoAddDoorOrWin(RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto)
    {
        RoomWallDto _wallDto = null;
        if (_doorDto != null)
        {
            RoomWallDoorDto currentDoor = null;
            ShareMethods.GetDoorInWall(_doorDto.gUID, out _wallDto, out currentDoor);
            // GetDoorInWall must find the door, because currentDoor is used without a null check;
            // the same holds for the window and hole lookups below.
            currentDoor.DeleteStatus = 0;
            GameObject pg = ShareMethods.GetWinAndDoor2DGObj(_doorDto.gUID);
            if (pg != null)
            {
                pg.SetActive(true);
            }
            GameObject pg3D = ShareMethods.GetWinAndDoor2DGObj(_doorDto.gUID + "_3D");
            if (pg3D != null)
            {
                pg3D.SetActive(true);
            }
        }
        else if (_winDto != null)
        {
            RoomWallWindowDto currentWin = null;
            ShareMethods.GetWindowInWall(_winDto.gUID, out _wallDto, out currentWin);
            currentWin.DeleteStatus = 0;
            GameObject pg = ShareMethods.GetWinAndDoor2DGObj(_winDto.gUID);
            if (pg != null)
            {
                pg.SetActive(true);
            }
            GameObject pg3D = ShareMethods.GetWinAndDoor2DGObj(_winDto.gUID + "_3D");
            if (pg3D != null)
            {
                pg3D.SetActive(true);
            }
        }
        else if (_holeDto != null)
        {
            RoomWallHoleDto currentHole = null;
            ShareMethods.GetHoleInWall(_holeDto.gUID, out _wallDto, out currentHole);
            currentHole.DeleteStatus = 0;
            GameObject pg = ShareMethods.GetWinAndDoor3DGObj(_holeDto.gUID);
            if (pg != null)
            {
                pg.SetActive(true);
            }
        }
    }

    void UndoOrRedoDeleteDoorOrWin(UndoOrRedoStatus status, calvovik3DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDeleteDoorOrWin(_data.doorDto, _data.winDto, _data.holeDto);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeleteDoorOrWin(_data.doorDto, _data.winDto, _data.holeDto);
        }
    }

    /// <summary>
    /// Performs the same restore as RedoAddDoorOrWin, but both objects must exist here, because
    /// SetActive is called on them without a null check.
    /// </summary>
    void UndoDeleteDoorOrWin(RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto)
    {
        RoomWallDto _wallDto = null;
        if (_doorDto != null)
        {
            RoomWallDoorDto currentDoor = null;
            ShareMethods.GetDoorInWall(_doorDto.gUID, out _wallDto, out currentDoor);
            currentDoor.DeleteStatus = 0;
            GameObject pg = ShareMethods.GetWinAndDoor2DGObj(_doorDto.gUID);
            pg.SetActive(true);
            GameObject pg3D = ShareMethods.GetWinAndDoor2DGObj(_doorDto.gUID + "_3D");
            pg3D.SetActive(true);
        }
        else if (_winDto != null)
        {
            RoomWallWindowDto currentWin = null;
            ShareMethods.GetWindowInWall(_winDto.gUID, out _wallDto, out currentWin);
            currentWin.DeleteStatus = 0;
            GameObject pg = ShareMethods.GetWinAndDoor2DGObj(_winDto.gUID);
            pg.SetActive(true);
            GameObject pg3D = ShareMethods.GetWinAndDoor2DGObj(_winDto.gUID + "_3D");
            pg3D.SetActive(true);
        }
        else if (_holeDto != null)
        {
            RoomWallHoleDto currentHole = null;
            ShareMethods.GetHoleInWall(_holeDto.gUID, out _wallDto, out currentHole);
            currentHole.DeleteStatus = 0;
            GameObject pg = ShareMethods.GetWinAndDoor3DGObj(_holeDto.gUID);
            pg.SetActive(true);
        }
    }

    /// <summary>
    /// Deletes the opening again through ChangeDoorWin, using the 3D object's name. Door and window
    /// objects are found under the gUID plus _3D, and holes under the plain gUID. The object must
    /// be found, because its name is read directly.
    /// </summary>
    void RedoDeleteDoorOrWin(RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto)
    {
        GameObject _opening3D = null;
        if (_doorDto != null)
        {
            _opening3D = ShareMethods.GetWinAndDoor3DGObj(_doorDto.gUID + "_3D");
        }
        else if (_winDto != null)
        {
            _opening3D = ShareMethods.GetWinAndDoor3DGObj(_winDto.gUID + "_3D");
        }
        else if (_holeDto != null)
        {
            _opening3D = ShareMethods.GetWinAndDoor3DGObj(_holeDto.gUID);
        }
        cChangeDoorWin.delete_DoorAndWindow(_opening3D.name, false);
    }

    /// <summary>
    /// Swaps distanceFromStart and marginFloor between the step's opening copy and the live
    /// opening, then places the 3D object at the restored values. Undo and redo run the same swap.
    /// Example: a stored distance of 500 and a live one of 800 leave the live opening at 500 and
    /// the step at 800 for the next replay.
    /// </summary>
    void UndoOrRedoChangeWinAndDoor(calvovik3DUndoAndRedoData _data)
    {
        RoomWallDto _wallDto = null;
        GameObject win3D = null;
        RoomWallDoorDto doorDto = null;
        RoomWallWindowDto winDto = null;
        RoomWallHoleDto holeDto = null;
        if (_data.doorDto != null)
        {
            RoomWallDoorDto currentDoor = null;
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _wallDto, out currentDoor);
            double beforeDis = _data.doorDto.distanceFromStart;
            double beforeMarginFloor = _data.doorDto.marginFloor;
            _data.doorDto.distanceFromStart = currentDoor.distanceFromStart;
            _data.doorDto.marginFloor = currentDoor.marginFloor;
            currentDoor.distanceFromStart = beforeDis;
            currentDoor.marginFloor = beforeMarginFloor;
            doorDto = currentDoor;
            win3D = ShareMethods.GetProduct3DGObj(currentDoor.gUID);
            // GetDisStartPointLocation turns the distance along the wall into a 2D point. Its x
            // and y become the 3D x and z after division by exceptNum, and marginFloor gives the
            // height.
            Vector2 disL = ShareMethods.GetDisStartPointLocation(currentDoor.wallGUID, currentDoor.distanceFromStart);
            win3D.transform.localPosition = new Vector3(disL.x / ShareMethods.exceptNum, (float)currentDoor.marginFloor / ShareMethods.exceptNum, disL.y / ShareMethods.exceptNum);
        }
        else if (_data.winDto != null)
        {
            RoomWallWindowDto currentWin = null;
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _wallDto, out currentWin);
            double beforeDis = _data.winDto.distanceFromStart;
            double beforeMarginFloor = _data.winDto.marginFloor;
            _data.winDto.distanceFromStart = currentWin.distanceFromStart;
            _data.winDto.marginFloor = currentWin.marginFloor;
            currentWin.distanceFromStart = beforeDis;
            currentWin.marginFloor = beforeMarginFloor;
            winDto = currentWin;
            win3D = ShareMethods.GetProduct3DGObj(currentWin.gUID);
            Vector2 disL = ShareMethods.GetDisStartPointLocation(currentWin.wallGUID, currentWin.distanceFromStart);
            win3D.transform.localPosition = new Vector3(disL.x / ShareMethods.exceptNum, (float)currentWin.marginFloor / ShareMethods.exceptNum, disL.y / ShareMethods.exceptNum);
        }
        else if (_data.holeDto != null)
        {
            RoomWallHoleDto currentHole = null;
            ShareMethods.GetHoleInWall(_data.holeDto.gUID, out _wallDto, out currentHole);
            double beforeDis = _data.holeDto.distanceFromStart;
            double beforeMarginFloor = _data.holeDto.marginFloor;
            _data.holeDto.distanceFromStart = currentHole.distanceFromStart;
            _data.holeDto.marginFloor = currentHole.marginFloor;
            currentHole.distanceFromStart = beforeDis;
            currentHole.marginFloor = beforeMarginFloor;
            holeDto = currentHole;
            win3D = ShareMethods.GetProduct3DGObj(currentHole.gUID);
            Vector2 disL = ShareMethods.GetDisStartPointLocation(currentHole.wallGUID, currentHole.distanceFromStart);
            win3D.transform.localPosition = new Vector3(disL.x / ShareMethods.exceptNum, (float)currentHole.marginFloor / ShareMethods.exceptNum, disL.y / ShareMethods.exceptNum);
        }
        // Doors and windows are also passed to CHouse2D.new_MoveWinAndDoorEnd with the live DTO.
        // Hole steps skip this call.
        if (_data.holeDto == null)
            CHouse2D.cHouse2D.new_MoveWinAndDoorEnd(win3D, doorDto, winDto, holeDto);
    }

    /// <summary>
    /// Swaps the floor texture ID between the step's room copy and the live room with the same
    /// gUID. The product is looked up from the stored ID before the swap. When no product is found,
    /// because the ID is null or empty or the lookup returns null, the 3D and 2D floors are set to
    /// GlobalObject.defWallMat; a found product leaves the materials unchanged here.
    /// </summary>
    void UndoOrRedoAddFloor(RoomDto room)
    {
        print(" room = " + room.floorCategoryID);
        Products itemProducts = null;
        if (room.floorTextureID != null && room.floorTextureID.Length > 0)
        {
            itemProducts = CSencesController.Instance.fnGetProducts(room.floorTextureID);
        }
        RoomDto temp_room = new RoomDto();
        foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
        {
            if (item.gUID == room.gUID)
            {
                temp_room.floorTextureID = item.floorTextureID;
                item.floorTextureID = room.floorTextureID;
                room.floorTextureID = temp_room.floorTextureID;
                break;
            }
        }
        GameObject room3D = null;
        // Every 3D floor whose name contains the gUID plus _3DFloor is checked, and the last match
        // is kept. room3D must be found when the default material is applied.
        foreach (GameObject item in CHouse3D.all3DFloorParent)
        {
            if (item.name.Contains(room.gUID + "_3DFloor"))
            {
                room3D = item;
            }
        }

        if (itemProducts != null)
        {
        }
        else
        {
            room3D.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            temp_room.floorTextureID = null;
            GameObject room2D = ShareMethods.GetFloorGObj(room.gUID);
            room2D.GetComponent<Renderer>().material = GlobalObject.defWallMat;
        }
    }

    /// <summary>
    /// Swaps the ceiling texture ID and colour between the step and the live room, then redraws the
    /// 3D ceiling from the stored values read before the swap. Undo and redo run the same way.
    /// </summary>
    void UndoOrRedoAddTianHuaBan(RoomDto room)
    {
        Products itemProducts = null;
        // color is read before the swap, so case 2 below draws the stored colour rather than the
        // one being replaced.
        string color = room.ceilingTextureColor;
        int TexType = 0;
        if (room.ceilingTextureID != null && room.ceilingTextureID.Length > 0)
            itemProducts = CSencesController.Instance.fnGetProducts(room.ceilingTextureID);
        RoomDto temp_room = new RoomDto();
        foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
        {
            if(item.gUID == room.gUID)
            {
                // The case comes from the stored values. A null ID with colour 1_1_1 clears the
                // texture (0), any ID other than 0 applies the product (1), and ID 0 applies the
                // colour (2). A null ID with any other colour also gives 1, and if no product was
                // found then nothing is drawn. With no matching room the case stays 0.
                if (room.ceilingTextureID == null && room.ceilingTextureColor == "1_1_1")
                {
                    TexType = 0;
                }
                else if (room.ceilingTextureID != "0")
                {
                    TexType = 1;
                }
                else
                {
                    TexType = 2;
                }
                temp_room.ceilingTextureID = item.ceilingTextureID;
                temp_room.ceilingTextureColor = item.ceilingTextureColor;
                item.ceilingTextureID = room.ceilingTextureID;
                item.ceilingTextureColor = room.ceilingTextureColor;
                room.ceilingTextureID = temp_room.ceilingTextureID;
                room.ceilingTextureColor = temp_room.ceilingTextureColor;
                break;
            }
        }
        GameObject Ceil3D = null;
        // As with floors, the last 3D ceiling whose name contains the gUID plus _3DCeil is used,
        // and it must exist.
        foreach (GameObject item in CHouse3D.all3DCeilingParent)
        {
            if(item.name.Contains(room.gUID + "_3DCeil"))
            {
                Ceil3D = item;
            }
        }
        if(TexType == 0)
        {
            Ceil3D.GetComponent<Renderer>().material.mainTexture = null;
        }
        else if(TexType == 1)
        {
            if(itemProducts != null)
                DownloadAndCreateAssect.downloadAndCreateAssect.ChangeCeilingTextureColor(Ceil3D,itemProducts);
        }
        else if(TexType == 2)
        {
            // Colour strings hold r, g and b separated by underscores. For example, 0.5_0.25_1
            // gives Color(0.5, 0.25, 1).
            string[] temp = color.Split('_');
            Ceil3D.GetComponent<Renderer>().material.color = new Color(float.Parse(temp[0]), float.Parse(temp[1]), float.Parse(temp[2]));
            Ceil3D.GetComponent<Renderer>().material.mainTexture = null;
        }
    }

    /// <summary>
    /// Swaps both sides' texture IDs, colours and isTexture flags between the step's wall copy and
    /// the live wall, then redraws one side. Which side is redrawn, and how, is decided by
    /// comparing stored and live values before the swap, and the drawing uses the stored flags and
    /// colours read at the start.
    /// </summary>
    void UndoOrRedoAddWallTexture(RoomWallDto wall)
    {
        Products itemProducts = null;
        int _TextureA = wall.isTextureA;
        int _TextureB = wall.isTextureB;
        string _colorA = wall.WallmeshAcolor;
        string _colorB = wall.WallmeshBcolor;
        int changed = 0;
        RoomWallDto _wallDto = new RoomWallDto();
        foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
        {
            if(item.gUID == wall.gUID)
            {
                // A differing A texture ID picks side A (1); otherwise a differing B ID picks side
                // B (2). When the IDs are equal and set to 0 but the colours differ, a Products
                // object is built only to carry the stored colour and side letter in Name, for
                // example 0.8_0.8_0.8_A.
                if(!string.Equals(item.WallmeshATextureID, wall.WallmeshATextureID))
                {
                    changed = 1;
                    itemProducts = CSencesController.Instance.fnGetProducts(wall.WallmeshATextureID);
                }
                else if (!string.Equals(item.WallmeshBTextureID, wall.WallmeshBTextureID))
                {
                    changed = 2;
                    itemProducts = CSencesController.Instance.fnGetProducts(wall.WallmeshBTextureID);
                }else if(item.WallmeshATextureID == wall.WallmeshATextureID && item.WallmeshATextureID == "0" && item.WallmeshAcolor != wall.WallmeshAcolor)
                {// color
                    itemProducts = new Products();
                    itemProducts.Name = wall.WallmeshAcolor + "_A";
                } else if(item.WallmeshBTextureID == wall.WallmeshBTextureID && wall.WallmeshBTextureID == "0")
                {
                    if (item.WallmeshBcolor != wall.WallmeshBcolor)
                    {
                        itemProducts = new Products();
                        itemProducts.Name = wall.WallmeshBcolor + "_B";
                    }
                }
                // The live values are kept in _wallDto so that they can be written into the step
                // after the stored ones go live.
                _wallDto.WallmeshATextureID = item.WallmeshATextureID;
                _wallDto.WallmeshBTextureID = item.WallmeshBTextureID;
                _wallDto.WallmeshAcolor = item.WallmeshAcolor;
                _wallDto.WallmeshBcolor = item.WallmeshBcolor;
                _wallDto.isTextureA = item.isTextureA;
                _wallDto.isTextureB = item.isTextureB;
                item.WallmeshATextureID = wall.WallmeshATextureID;
                item.WallmeshBTextureID = wall.WallmeshBTextureID;
                item.WallmeshAcolor = wall.WallmeshAcolor;
                item.WallmeshBcolor = wall.WallmeshBcolor;
                item.isTextureA = wall.isTextureA;
                item.isTextureB = wall.isTextureB;
                wall.WallmeshATextureID = _wallDto.WallmeshATextureID;
                wall.WallmeshBTextureID = _wallDto.WallmeshBTextureID;
                wall.WallmeshAcolor = _wallDto.WallmeshAcolor;
                wall.WallmeshBcolor = _wallDto.WallmeshBcolor;
                wall.isTextureA = _wallDto.isTextureA;
                wall.isTextureB = _wallDto.isTextureB;
                break;
            }
        }

        GameObject A3DWall = null;
        GameObject B3DWall = null;
        // The first 3D wall whose name contains the gUID supplies its WallMesh_A and WallMesh_B
        // children, and both must exist.
        foreach (GameObject item in CHouse3D.all3DWallParent)
        {
            if(item.name.Contains(wall.gUID))
            {
                Transform A = item.transform.Find("WallMesh_A");
                Transform B = item.transform.Find("WallMesh_B");
                A3DWall = A.gameObject;
                B3DWall = B.gameObject;
                break;
            }
        }
        if (changed == 0)
        {
            if (itemProducts != null)
            {
                // Name splits into r, g, b and the side letter. For example, 0.8_0.8_0.8_B sets
                // side B to defWallMat with no texture and colour (0.8, 0.8, 0.8).
                string[] temp = itemProducts.Name.Split('_');
                if(temp[3].Contains("A"))
                {
                    A3DWall.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    A3DWall.GetComponent<Renderer>().material.mainTexture = null;
                    A3DWall.GetComponent<Renderer>().material.color = new Color(float.Parse(temp[0]), float.Parse(temp[1]), float.Parse(temp[2]));
                }
                else
                {
                    B3DWall.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    B3DWall.GetComponent<Renderer>().material.mainTexture = null;
                    B3DWall.GetComponent<Renderer>().material.color = new Color(float.Parse(temp[0]), float.Parse(temp[1]), float.Parse(temp[2]));
                }
            }
        }else if(changed == 1)
        {
            // The stored isTextureA picks the look: 0 gives defWallMat with no texture, 2 gives
            // defWallColorMat in the stored colour, and 1 leaves the material as it is.
            if(_TextureA == 0)
            {
                A3DWall.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                A3DWall.GetComponent<Renderer>().material.mainTexture = null;
            }else if(_TextureA == 1)
            { }
            else if(_TextureA == 2)
            {
                A3DWall.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                string[] temp = _colorA.Split('_');
                A3DWall.GetComponent<Renderer>().material.color = new Color(float.Parse(temp[0]), float.Parse(temp[1]), float.Parse(temp[2]));
            }
        }
        else if(changed == 2)
        {
            // Side B follows the same rule with the stored isTextureB and colour.
            if (_TextureB == 0)
            {
                B3DWall.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                B3DWall.GetComponent<Renderer>().material.mainTexture = null;
            }else if(_TextureB == 1)
            { }
            else if(_TextureB == 2)
            {
                B3DWall.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                string[] temp = _colorB.Split('_');
                B3DWall.GetComponent<Renderer>().material.color = new Color(float.Parse(temp[0]), float.Parse(temp[1]), float.Parse(temp[2]));
            }
        }
    }

    /// <summary>
    /// Swaps realSize and marginFloor between the step's opening copy and the live opening, then
    /// rescales and lifts the 3D object to the restored size. Undo and redo run the same way. If
    /// the 3D object is missing, only the data is swapped.
    /// </summary>
    void UndoOrRedoChangeSizeWinAndDoorHole(calvovik3DUndoAndRedoData _data)
    {
        RoomWallDto _wallDto = null;
        GameObject win3D = null;
        RoomWallDoorDto doorDto = null;
        RoomWallWindowDto winDto = null;
        RoomWallHoleDto holeDto = null;
        if (_data.doorDto != null)
        {
            RoomWallDoorDto currentDoor = null;
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _wallDto, out currentDoor);
            string beDis = _data.doorDto.realSize;
            double beforeMarginFloor = _data.doorDto.marginFloor;
            _data.doorDto.realSize = currentDoor.realSize;
            _data.doorDto.marginFloor = currentDoor.marginFloor;
            currentDoor.realSize = beDis;
            currentDoor.marginFloor = beforeMarginFloor;
            doorDto = currentDoor;
            win3D = ShareMethods.GetProduct3DGObj(currentDoor.gUID);
            if (win3D != null)
            {
                string[] olds = currentDoor.originalSize.Split('_');
                Vector3 oldSize = new Vector3(float.Parse(olds[0]), float.Parse(olds[1]), float.Parse(olds[2]));
                string[] news = currentDoor.realSize.Split('_');
                Vector3 newSize = new Vector3(float.Parse(news[0]), float.Parse(news[1]), float.Parse(news[2]));
                // The scale is the restored size over originalSize. x keeps the sign of the
                // restored width, y uses the third component with the sign of the second, and z is
                // kept. Example: originalSize 900_240_2100 and realSize -1000_240_2100 give x =
                // |−1000/900|·−1 ≈ −1.11 and y = 1.
                int oldDir = newSize.x < 0 ? -1 : 1;
                int oldDir1 = newSize.y < 0 ? -1 : 1;
                Vector3 nowSize = win3D.transform.localScale;
                win3D.transform.localScale = new Vector3(Mathf.Abs(newSize[0] / oldSize[0]) * oldDir, newSize[2] / oldSize[2] * oldDir1, nowSize.z);
                win3D.transform.localPosition = new Vector3(win3D.transform.localPosition.x,
                            (float)currentDoor.marginFloor / ShareMethods.exceptNum, win3D.transform.localPosition.z);
                // The 2D object, found by the 3D object's name, takes the same x scale.
                GameObject pg = ShareMethods.GetWinAndDoor2DGObj(win3D.name);
                pg.transform.localScale = new Vector3(win3D.transform.localScale.x, pg.transform.localScale.y, pg.transform.localScale.z);
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallWindowDto currentWin = null;
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _wallDto, out currentWin);
            string beDis = _data.winDto.realSize;
            double beforeMarginFloor = _data.winDto.marginFloor;
            _data.winDto.realSize = currentWin.realSize;
            _data.winDto.marginFloor = currentWin.marginFloor;
            currentWin.realSize = beDis;
            currentWin.marginFloor = beforeMarginFloor;
            winDto = currentWin;
            win3D = ShareMethods.GetProduct3DGObj(currentWin.gUID);
            if(win3D != null)
            {
                string[] olds = currentWin.originalSize.Split('_');
                Vector3 oldSize = new Vector3(float.Parse(olds[0]), float.Parse(olds[1]), float.Parse(olds[2]));
                string[] news = currentWin.realSize.Split('_');
                Vector3 newSize = new Vector3(float.Parse(news[0]), float.Parse(news[1]), float.Parse(news[2]));
                int oldDir = newSize.x < 0 ? -1 : 1;
                int oldDir1 = newSize.y < 0 ? -1 : 1;
                Vector3 nowSize = win3D.transform.localScale;
                win3D.transform.localScale = new Vector3(Mathf.Abs(newSize[0] / oldSize[0]) * oldDir, newSize[2] / oldSize[2] * oldDir1, nowSize.z);
                win3D.transform.localPosition = new Vector3(win3D.transform.localPosition.x,
                            (float)currentWin.marginFloor / ShareMethods.exceptNum, win3D.transform.localPosition.z);
                GameObject pg = ShareMethods.GetWinAndDoor2DGObj(win3D.name);
                pg.transform.localScale = new Vector3(win3D.transform.localScale.x, pg.transform.localScale.y, pg.transform.localScale.z);
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallHoleDto currentHole = null;
            ShareMethods.GetHoleInWall(_data.holeDto.gUID, out _wallDto, out currentHole);
            string beDis = _data.holeDto.realSize;
            double beforeMarginFloor = _data.holeDto.marginFloor;
            _data.holeDto.realSize = currentHole.realSize;
            _data.holeDto.marginFloor = currentHole.marginFloor;
            currentHole.realSize = beDis;
            currentHole.marginFloor = beforeMarginFloor;
            holeDto = currentHole;
            win3D = ShareMethods.GetProduct3DGObj(currentHole.gUID);
            if (win3D != null)
            {
                string[] olds = currentHole.originalSize.Split('_');
                Vector3 oldSize = new Vector3(float.Parse(olds[0]), float.Parse(olds[1]), float.Parse(olds[2]));
                string[] news = currentHole.realSize.Split('_');
                Vector3 newSize = new Vector3(float.Parse(news[0]), float.Parse(news[1]), float.Parse(news[2]));
                int oldDir = newSize.x < 0 ? -1 : 1;
                int oldDir1 = newSize.y < 0 ? -1 : 1;
                Vector3 nowSize = win3D.transform.localScale;
                win3D.transform.localScale = new Vector3(Mathf.Abs(newSize[0] / oldSize[0]) * oldDir, newSize[2] / oldSize[2] * oldDir1, nowSize.z);
                win3D.transform.localPosition = new Vector3(win3D.transform.localPosition.x,
                            (float)currentHole.marginFloor / ShareMethods.exceptNum, win3D.transform.localPosition.z);
            }
        }
        if (_data.holeDto == null)
            CHouse2D.cHouse2D.new_MoveWinAndDoorEnd(win3D, doorDto, winDto, holeDto);
    }

    /// <summary>
    /// Swaps FlipStatus between the step's door or window copy and the live one, then re-applies
    /// the restored flip through CHouse3D.MirrorOverturnDoorAndWindow. A step with only a hole copy
    /// changes nothing here.
    /// </summary>
    void UndoOrRedoMirrorWinAndDoor(calvovik3DUndoAndRedoData _data)
    {
        RoomWallDto _wallDto = null;
        GameObject win3D = null;
        if (_data.doorDto != null)
        {
            RoomWallDoorDto currentDoor = null;
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _wallDto, out currentDoor);
            string mirror = _data.doorDto.FlipStatus;
            _data.doorDto.FlipStatus = currentDoor.FlipStatus;
            currentDoor.FlipStatus = mirror;
            win3D = ShareMethods.GetProduct3DGObj(currentDoor.gUID);
            CHouse3D.cHouse3D.MirrorOverturnDoorAndWindow(currentDoor.FlipStatus, win3D);
            GameObject pg = ShareMethods.GetWinAndDoor2DGObj(win3D.name);
            // The 2D object takes the 3D x scale and uses the 3D z scale as its y.
            pg.transform.localScale = new Vector3(win3D.transform.localScale.x, win3D.transform.localScale.z, 1);


        }
        else if (_data.winDto != null)
        {
            RoomWallWindowDto currentWin = null;
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _wallDto, out currentWin);
            string mirror = _data.winDto.FlipStatus;
            _data.winDto.FlipStatus = currentWin.FlipStatus;
            currentWin.FlipStatus = mirror;
            win3D = ShareMethods.GetProduct3DGObj(currentWin.gUID);
            CHouse3D.cHouse3D.MirrorOverturnDoorAndWindow(currentWin.FlipStatus, win3D);
            GameObject pg = ShareMethods.GetWinAndDoor2DGObj(win3D.name);
            pg.transform.localScale = new Vector3(win3D.transform.localScale.x, win3D.transform.localScale.z, 1);
        }
    }

    /// <summary>
    /// Resizes a ZaoXingQiang product to the stored realSize relative to the stored originalSize,
    /// and writes the live realSize and originalSize into the step for the next replay. Undo and
    /// redo run the same steps.
    /// </summary>
    void UndoOrRedoChangeSizeZaoXingQiang(calvovik3DUndoAndRedoData _data)
    {
        GameObject product3D = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
        string[] prere = _data.productDto.originalSize.Split('_');
        string[] curre = _data.productDto.realSize.Split('_');
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item.DeleteStatus != 1)
            {
                if (item.gUID == _data.productDto.gUID)
                {
                    _data.productDto.realSize = item.realSize;
                    _data.productDto.originalSize = item.originalSize;
                    break;
                }
            }
        }
        // The x scale is the first component over the first, y is the third over the third, and z
        // is fixed at 1. For example, originalSize 1000_200_2800 and realSize 1500_200_2400 give
        // (1.5, about 0.857, 1).
        product3D.transform.localScale = new Vector3(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curre[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(prere[0]),
            DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curre[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(prere[2]), 1);
        GameObject xnt = CHouse3D_Drag.getXNT(product3D);
        FurnitureInfo3D info3D = xnt.GetComponent<FurnitureInfo3D>();
        // The DTO's realSize keeps the stored first and third components but takes the middle one
        // from the stored originalSize.
        info3D.GetMyProductDto().realSize = curre[0] + "_" + prere[1] + "_" + curre[2];
    }

    /// <summary>
    /// Works like the ZaoXingQiang handler, but scales x and z from the first two size components
    /// with y fixed at 1. It also restores the stored coordinate, moving the object in x and z and
    /// writing the coordinate back to its DTO.
    /// </summary>
    void UndoOrRedoChangeSizeDiaoDing(calvovik3DUndoAndRedoData _data)
    {
        GameObject product3D = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
        string[] prere = _data.productDto.originalSize.Split('_');
        string[] curre = _data.productDto.realSize.Split('_');
        string[] coords = _data.productDto.coordinate.Split('_');
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item.DeleteStatus != 1)
            {
                if (item.gUID == _data.productDto.gUID)
                {
                    _data.productDto.realSize = item.realSize;
                    _data.productDto.originalSize = item.originalSize;
                    _data.productDto.coordinate = item.coordinate;
                    break;
                }
            }
        }
        // For example, originalSize 2000_3000_100 with realSize 2400_2700_100 gives the scale
        // (1.2, 1, 0.9).
        product3D.transform.localScale = new Vector3(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curre[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(prere[0]),
            1, DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curre[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(prere[1]));
        product3D.transform.localPosition = new Vector3(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(coords[0]) / ShareMethods.exceptNum, product3D.transform.localPosition.y,
           DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(coords[1]) / ShareMethods.exceptNum);
        GameObject xnt = CHouse3D_Drag.getXNT(product3D);
        FurnitureInfo3D info3D = xnt.GetComponent<FurnitureInfo3D>();
        // The size and coordinate are written to the DTO reached through FurnitureInfo3D after the
        // object is moved.
        RoomProductDto pro = info3D.GetMyProductDto();
        pro.realSize = curre[0] + "_" + curre[1] + "_" + curre[2];
        pro.coordinate = coords[0] + "_" + coords[1];
    }

    /// <summary>
    /// Restores a SuCai product's stored size and marginFloor and writes the live values into the
    /// step for the next replay. Undo and redo run the same way.
    /// </summary>
    void UndoOrRedoChangeSizeSuCai(calvovik3DUndoAndRedoData _data)
    {
        RoomProductDto pr = _data.productDto;
        GameObject product3D = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
        string[] prere = _data.productDto.originalSize.Split('_');
        string[] curre = _data.productDto.realSize.Split('_');
        double marginF = _data.productDto.marginFloor;
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item.DeleteStatus != 1)
            {
                if (item.gUID == _data.productDto.gUID)
                {
                    _data.productDto.realSize = item.realSize;
                    _data.productDto.originalSize = item.originalSize;
                    _data.productDto.marginFloor = item.marginFloor;
                    break;
                }
            }
        }
        // The height is divided by furnitureScale as well as by exceptNum, unlike in the other
        // furniture handlers here.
        product3D.transform.localPosition = new Vector3(product3D.transform.localPosition.x, (float)marginF / ShareMethods.furnitureScale / ShareMethods.exceptNum, product3D.transform.localPosition.z);
        // The size components map with the first to x, the third to y and the second to z. For
        // example, originalSize 600_400_800 and realSize 900_400_400 give 1.5, 0.5 and 1.
        float numMultiX = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curre[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(prere[0]);
        float numMultiY = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curre[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(prere[2]);
        float numMultiZ = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curre[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(prere[1]);
        // Products on a wall GUID that is not a 3D floor, and products of category 7333, are
        // scaled on the root object; all others are scaled on their first child. In each case the
        // current signs of x and z are kept, so with a negative x the example above becomes (−1.5,
        // 0.5, 1). The sign of y is not kept.
        if (pr.wallGUID != null && pr.wallGUID.Length > 0 && !pr.wallGUID.Contains("_3DFloor"))
        {
            if (product3D.transform.localScale.x < 0)
            {
                numMultiX = -numMultiX;
            }
            if (product3D.transform.localScale.z < 0)
            {
                numMultiZ = -numMultiZ;
            }
            product3D.transform.localScale = new Vector3(numMultiX, numMultiY, numMultiZ);
        }
        else if (pr.categoryID == 7333)
        {
            if (product3D.transform.localScale.x < 0)
            {
                numMultiX = -numMultiX;
            }
            if (product3D.transform.localScale.z < 0)
            {
                numMultiZ = -numMultiZ;
            }
            product3D.transform.localScale = new Vector3(numMultiX, numMultiY, numMultiZ);

        }
        else
        {
            if (product3D.transform.GetChild(0).localScale.x < 0)
            {
                numMultiX = -numMultiX;
            }
            if (product3D.transform.GetChild(0).localScale.z < 0)
            {
                numMultiZ = -numMultiZ;
            }
            product3D.transform.GetChild(0).localScale = new Vector3(numMultiX, numMultiY, numMultiZ);
        }

        GameObject xnt = CHouse3D_Drag.getXNT(product3D);
        FurnitureInfo3D info3D = xnt.GetComponent<FurnitureInfo3D>();
        // The DTO takes the stored size in its original component order and the stored
        // marginFloor.
        info3D.GetMyProductDto().realSize = curre[0] + "_" + curre[1] + "_" + curre[2];
        info3D.GetMyProductDto().marginFloor = marginF;
    }
}


/// <summary>
/// One recorded 3D step. entype selects the handler in Undo and Redo, and the DTO fields hold the
/// copies those handlers read; for swap-based types the handlers also overwrite them with the state
/// they replace.
/// </summary>
[Serializable()]
public class calvovik3DUndoAndRedoData
{
#region
    public UndoOrRedoType entype;

    /// <summary>
    /// Read for wall texture, TiJiaoXian and DingXian steps; its gUID finds the live wall.
    /// </summary>
    public RoomWallDto wallDto;

    /// <summary>
    /// Read for floor and ceiling steps; its gUID finds the live room.
    /// </summary>
    public RoomDto roomDto;

    /// <summary>
    /// Read for furniture steps and for the ZaoXingQiang, SuCai and DiaoDing size steps.
    /// </summary>
    public RoomProductDto productDto;

    /// <summary>
    /// The door, window and hole copies are checked in that order, and the first non-null one
    /// decides the opening.
    /// </summary>
    public RoomWallDoorDto doorDto;

    public RoomWallWindowDto winDto;

    public RoomWallHoleDto holeDto;

	/// <summary>
	/// Another product that is moved along with productDto in furniture move, rotation and mirror
	/// steps.
	/// </summary>
	public RoomProductDto beddingDto;
	/// <summary>
	/// A product whose visibility and deleted mark are toggled together with the step;
	/// fnSertPosAndRotData does not fill this field.
	/// </summary>
	public RoomProductDto lastBeddingDto;

	public List<RoomProductDto> DeleteProducts;
#endregion
};
