/*
 * Keeps a linear undo/redo history for the 2D house editor and replays it against live program
 * data and scene objects. Each insert drops records past the cursor curUndoAndRedoNum, snapshots
 * its inputs into a new My2DUndoAndRedoData, appends it, evicts the oldest record beyond
 * maxUndoAndRedoNum and republishes canUndo/canRedo. UndoOrRedoOperation replays the record below
 * the cursor (undo) or at it (redo) through the Undo or Redo switch, then moves the cursor by one.
 * Many handlers swap recorded and live values, so one record serves both directions; drawing edits
 * swap a whole Athena layout JSON string. The isBeginUndoOrRedo flag blocks replays while
 * free-draw work is pending.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;
using GaiaDrawingEnginee.Attachment;

/// <summary>
/// A scene component: Awake stores the instance in the static cHouse2D_UndoAndRedo field and
/// resolves the ChangeDoorWin dialog, and the handlers below reach the other editors (ShareMethods,
/// DrawRoomScript, CHouse3D, DrawHouseV2SenseController and others) through their static accessors.
/// </summary>
public class CHouse2D_UndoAndRedo : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to the instance that woke last; code outside this class reaches the
    /// history through this field.
    /// </summary>
    public static CHouse2D_UndoAndRedo cHouse2D_UndoAndRedo = null;

    /// <summary>
    /// History in chronological order, oldest at index 0. Entries below curUndoAndRedoNum are
    /// applied and the rest can be redone. Replay handlers write live values back into the stored
    /// records, so after its first replay a record no longer holds the values it was inserted with.
    /// </summary>
    public List<global::My2DUndoAndRedoData> _my2DUndoAndRedoList = new List<My2DUndoAndRedoData>();

    /// <summary>
    /// Each insert evicts exactly one record when the count goes above this value, so with 20 the
    /// list never holds more than 20 entries once an insert has finished.
    /// </summary>
    public int maxUndoAndRedoNum = 20;//最大可回退次数
    /// <summary>
    /// Also the index of the next record to redo; the record to undo sits at this value minus one.
    /// Example: 5 records with the cursor at 3 means records 0 to 2 are applied, undo replays
    /// record 2 and redo replays record 3.
    /// </summary>
    public int curUndoAndRedoNum;//当前回退次数,个数，当从的时候自动--一个，怎加的时候自动++一个
    //弹窗
    ChangeDoorWin cChangeDoorWin;
    // 记录文件中2D存在的记录 player

    [HideInInspector]
    public bool isBeginUndoOrRedo = false;
    /// <summary>
    /// Every insert method sets this to true, and nothing in this class resets it. Other code can
    /// read it to learn that a 2D edit has been recorded.
    /// </summary>
    public static bool isRecordHave2D = false;
    #region UnityBase
    /// <summary>
    /// Needs a scene object named Initial that carries ChangeDoorWin; the add, delete and mirror
    /// handlers for doors and windows call that dialog.
    /// </summary>
    void Awake()
    {
        cHouse2D_UndoAndRedo = this;
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
    }

    /// <summary>
    /// Matches by substring and stops at the first hit in CHouse3D.all3DWallParent order, so only
    /// one 3D wall changes per call.
    /// </summary>
    void Set3DWallActive(string guid, bool isActve)
    {
        foreach (GameObject wallObj in CHouse3D.all3DWallParent)
        {
            if (wallObj.name.Contains(guid))
            {
                wallObj.SetActive(isActve);
                break;
            }
        }
    }

    #endregion


    //清空回退列表
    public void ClearUndoAndRedo()
    {
        // Every record passes through DeleteProGObj before the list is emptied. Furniture that
        // only a discarded record could bring back is therefore hidden and dropped from the 3D
        // furniture info list.
        foreach (My2DUndoAndRedoData _data in _my2DUndoAndRedoList)
        {
            DeleteProGObj(_data);
        }
        _my2DUndoAndRedoList.Clear();
        // Count is zero here, so the cursor resets to 0. setUndoRedoStatus is not called in this
        // method.
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
    }

    /// <summary>
    /// Cleans up after a record that is leaving the history. Only products whose live DTO already
    /// has DeleteStatus 1 are touched: their first FurnitureInfoList entry is removed and their 2D
    /// and 3D objects are deactivated. DeleteRoom records use their delProducts GUIDs, while
    /// DeleteFurniture and AddFurniture records use productDto. Live DTOs stay in
    /// RoomProductDtoList with their status unchanged.
    /// </summary>
    void DeleteProGObj(My2DUndoAndRedoData _data)
    {
        //被删除的家俱 删除
        if (_data.type == UndoOrRedoType.DeleteRoom)
        {
            if (_data.delProducts != null && _data.delProducts.Count > 0)
            {
                // The GUIDs are gathered first, so a single pass over RoomProductDtoList checks
                // each live product against the whole recorded set.
                List<string> proGUIDs=new List<string>();
                foreach (RoomProductDto pro in _data.delProducts)
                {
                    proGUIDs.Add(pro.gUID);
                }

                for (int i = 0; i < ShareMethods.currentProgramData.RoomProductDtoList.Count; i++)
                {
                    RoomProductDto _productDto = ShareMethods.currentProgramData.RoomProductDtoList[i];

                    if (proGUIDs.Contains(_productDto.gUID))
                    {
                        // A product that is still live (status 0) is left alone even though its
                        // record goes away.
                        if (_productDto.DeleteStatus == 1)
                        {
                            // Null entries are skipped. The break stops after the first info whose
                            // myProGUID matches, so the index shift from RemoveAt never affects
                            // the scan.
                            for (int k = 0; k < CHouse3D.FurnitureInfoList.Count; k++)
                            {
                                if (CHouse3D.FurnitureInfoList[k] == null)
                                {
                                    continue;
                                }
                                if (CHouse3D.FurnitureInfoList[k].myProGUID == _productDto.gUID)
                                {
                                    CHouse3D.FurnitureInfoList.RemoveAt(k);
                                    break;
                                }
                            }
                            // Both the 3D and the 2D objects are deactivated, not destroyed, and
                            // either one may be missing.
                            GameObject pro3dObj = ShareMethods.GetProduct3DGObj(_productDto.gUID);
                            if (pro3dObj != null)
                            {
                                pro3dObj.SetActive(false);
                            }
                            GameObject proObj = ShareMethods.GetProductGObj(_productDto.gUID);
                            if (proObj != null)
                            {
                                proObj.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
        else if (_data.type == UndoOrRedoType.DeleteFurniture)
        {
            // Same cleanup for a single product, matched by the recorded productDto GUID.
            for (int a = 0; a < ShareMethods.currentProgramData.RoomProductDtoList.Count; a++)
            {
                RoomProductDto _productDto = ShareMethods.currentProgramData.RoomProductDtoList[a];

                if (_data.productDto.gUID == _productDto.gUID)
                {
                    if (_productDto.DeleteStatus == 1)
                    {
                        for (int k = 0; k < CHouse3D.FurnitureInfoList.Count; k++)
                        {
                            if (CHouse3D.FurnitureInfoList[k] == null)
                            {
                                continue;
                            }
                            if (CHouse3D.FurnitureInfoList[k].myProGUID == _productDto.gUID)
                            {
                                CHouse3D.FurnitureInfoList.RemoveAt(k);
                                break;
                            }
                        }
                        GameObject pro3dObj = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
                        if (pro3dObj != null)
                        {
                            pro3dObj.SetActive(false);
                        }
                        GameObject proObj = ShareMethods.GetProductGObj(_data.productDto.gUID);
                        if (proObj != null)
                        {
                            proObj.SetActive(false);
                        }
                    }
                }
            }
        }
        else if (_data.type == UndoOrRedoType.AddFurniture)//当前是增加家居 点击回退的时候撤销 就遇全部删除 ，点击前进的时候就重新创建
        {
            // After an AddFurniture record is undone, its product has status 1. Dropping the
            // record then leaves that product hidden and removes it from the 3D info list.
            for (int a = 0; a < ShareMethods.currentProgramData.RoomProductDtoList.Count; a++)
            {
                RoomProductDto _productDto = ShareMethods.currentProgramData.RoomProductDtoList[a];

                if (_data.productDto.gUID == _productDto.gUID)
                {
                    if (_productDto.DeleteStatus == 1)
                    {
                        for (int k = 0; k < CHouse3D.FurnitureInfoList.Count; k++)
                        {
                            if (CHouse3D.FurnitureInfoList[k] == null)
                            {
                                continue;
                            }
                            if (CHouse3D.FurnitureInfoList[k].myProGUID == _productDto.gUID)
                            {
                                CHouse3D.FurnitureInfoList.RemoveAt(k);
                                break;
                            }
                        }
                        GameObject pro3dObj = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
                        if (pro3dObj != null)
                        {
                            pro3dObj.SetActive(false);
                        }
                        GameObject proObj = ShareMethods.GetProductGObj(_data.productDto.gUID);
                        if (proObj != null)
                        {
                            proObj.SetActive(false);
                        }
                    }
                }
            }
        }

        // Runs once per record whatever its type, so the state checked by CheckZuHeBtnShowOrHidden
        // reflects the furniture just hidden.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }
    //内部调用
    public void InsertFreeDrawUndoAndRedo(UndoOrRedoType type, Vector3 firstPoint, Vector3 secondPoint, RoomWallDto wallDto = null)
    {
        // Records a free-draw step and keeps only the type, two points and an optional wall clone.
        // Replay of these types goes through FreeDrawRoom and the AccurateDrawCreateGObj
        // coroutines. Of the stored fields, only firstPoint is read back, by the add-first-point
        // and add-second-point handlers.
        ShareMethods.shareMethods.AddLogStrMessage("InsertFreeDrawUndoAndRedo type = " + type);
        // The current layout is written out before the record is built, in the same order as in
        // the other two insert methods.
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;
        //当记录中的undo次数与总的undo次数不相等的时候，则认为是用户回退几步之后在进行操作的，则回退次数之后的全部删除，重置撤销记录
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            // Walks backward from the last record down to the cursor, so RemoveAt never shifts an
            // index still to be visited. Example: with 6 records and the cursor at 4, indices 5
            // and then 4 are cleaned up and removed, leaving 4.
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                //删除当前回退列表从当前回退次数
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }
        //创建一条新纪录
        My2DUndoAndRedoData firstData = new My2DUndoAndRedoData();
        firstData.type = type;
        firstData.firstPoint = new Vector3(firstPoint.x, firstPoint.y, firstPoint.z);
        firstData.secondPoint = new Vector3(secondPoint.x, secondPoint.y, secondPoint.z);
        if (wallDto != null)
        {
            firstData.wallDto = wallDto.Clone();
        }
        // The record is appended before the size check, so the check sees max + 1 entries. Exactly
        // one record, the oldest, is cleaned up and evicted.
        _my2DUndoAndRedoList.Add(firstData);

        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            //删除次记录对应的游戏物体
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }

        // An insert always leaves the cursor at the end of the list, so redo stays unavailable
        // until the next undo.
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();

        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type + "   end");
    }

    //外部调用  撤销和前进处理步骤
    public void drawHouseV2InsertUndoAndRedo(UndoOrRedoType type,List<RoomPointDto> changePoints, List<RoomWallDto> changeWalls,string athenaJson,string lastPointGUID)
    {
        // Records a drawing-layout edit. The athenaJson argument is the layout string that
        // UndoDrawHouseV2 and RedoDrawHouseV2 load on replay and then swap with the live one.
        // changePoints and changeWalls are cloned into addPoints and addWalls, and lastPointGUID
        // lets an undo resume drawing from that point.
        ShareMethods.shareMethods.AddLogStrMessage("drawHouseV2InsertUndoAndRedo type = " + type);
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;
        //当记录中的undo次数与总的undo次数不相等的时候，则认为是用户回退几步之后在进行操作的，则回退次数之后的全部删除，重置撤销记录
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                //删除当前回退列表从当前回退次数
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }
        //创建一条新纪录
        My2DUndoAndRedoData firstData = new My2DUndoAndRedoData();
        firstData.type = type;

        // A null or empty change list leaves addPoints or addWalls null on the record.
        if (changePoints != null && changePoints.Count > 0)
        {
            if(firstData.addPoints==null)
            {
                firstData.addPoints = new List<RoomPointDto>();
            }

            foreach(RoomPointDto _pd in changePoints)
            {
                RoomPointDto newDto = _pd.Clone();
                firstData.addPoints.Add(newDto);
            }
        }

        if (changeWalls != null && changeWalls.Count > 0)
        {
            if (firstData.addWalls == null)
            {
                firstData.addWalls = new List<RoomWallDto>();
            }

            foreach (RoomWallDto _pd in changeWalls)
            {
                RoomWallDto newDto = _pd.Clone();
                firstData.addWalls.Add(newDto);
            }
        }
        // Read only by UndoDrawHouseV2, and only when draw-room mode was active at the moment of
        // the undo.
        firstData.drawRoomLastPointGUID = lastPointGUID;
        //把当前的设计方案记录保存
        firstData.athenaJsonStr = athenaJson;

        _my2DUndoAndRedoList.Add(firstData);

        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            //删除次记录对应的游戏物体
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }

        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();

        ShareMethods.shareMethods.AddLogStrMessage("drawHouseV2InsertUndoAndRedo type = " + type+" end");
    }
    /// <summary>
    /// 增加一条撤销或者前进的操作纪录
    /// </summary>
    /// <param name="type">撤销或者前进</param>
    /// <param name="lastPointDto">上一个删除的点 可以为null</param>
    /// <param name="wallDto">删除的线 可以位null</param>
    /// <param name="roomDto">被删除的房间 可以位null</param>
    public void InsertUndoAndRedo(UndoOrRedoType type, RoomPointDto lastPointDto, RoomWallDto wallDto, RoomDto roomDto, RoomProductDto productDto, RoomWallDoorDto doorDto, RoomWallWindowDto winDto, RoomWallHoleDto holeDto = null, List<RoomPointDto> addPoints = null, List<RoomPointDto> delPoints = null, List<RoomWallDto> addWalls = null, List<RoomWallDto> delWalls = null,
        List<RoomProductDto> delProducts = null, RoomPointDto currentPointDto = null, RoomWallDto currentWallDto = null, List<RoomProductDto> onCurrentProducts = null, List<RoomDto> currentRooms = null, List<GameObject> delPointGObjs = null, List<GameObject> delWallGObjs = null, RoomProductDto beddingProDto = null, HouseGroupProduct cGroupPro = null, HouseProAround cAroundPro = null, List<HouseGroupProduct> cGroupList = null)
    {
        // General insert for the non-drawing record types. Each optional argument fills the
        // matching record field, and a null or empty input leaves that field null. DTOs are stored
        // through Clone; currentPointDto, currentWallDto and the two GameObject lists are stored
        // as given. Each replay handler reads only the fields its type needs; for example,
        // MoveFurniture reads productDto, onCurrentProducts and beddingDto.
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type);

        ShareMethods.shareMethods.writeCurHouseLayoutData();

        isRecordHave2D = true;
        //当记录中的undo次数与总的undo次数不相等的时候，则认为是用户回退几步之后在进行操作的，则回退次数之后的全部删除，重置撤销记录
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                //删除当前回退列表从当前回退次数
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }
        //创建一条新纪录
        My2DUndoAndRedoData firstData = new My2DUndoAndRedoData();
        firstData.type = type;
        //撤销的点
        if (lastPointDto != null)
        {
            // Stored through Clone, unlike currentPointDto and currentWallDto below.
            firstData.pointDto = lastPointDto.Clone();
        }
        //当前的点
        if (currentPointDto != null)
        {
            // Stored without Clone.
            firstData.currentPointDto = currentPointDto;
        }
        //当前的线
        if (currentWallDto != null)
        {
            // Stored without Clone; UndoDeletePoint writes BeginPointGUID or EndPointGUID through
            // this field to attach the wall to the revived point.
            firstData.currentWallDto = currentWallDto;
        }
        //撤销的线
        if (wallDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo wallDto = " + wallDto.gUID);
            firstData.wallDto = wallDto.Clone();
        }
        if (roomDto != null)
        {
            firstData.roomDto = roomDto.Clone();
        }
        if (productDto != null)
        {
            firstData.productDto = productDto.Clone();
        }
        if (doorDto != null)
        {
            firstData.doorDto = doorDto.Clone();
        }
        if (winDto != null)
        {
            firstData.winDto = winDto.Clone();
        }
        if (holeDto != null)
        {
            firstData.holeDto = holeDto.Clone();
        }
        // The bedding product is replayed together with productDto in the MoveFurniture and
        // RotationFurniture cases of Undo and Redo.
        if (beddingProDto != null)
        {
            firstData.beddingDto = beddingProDto.Clone();
        }

        if (addPoints != null && addPoints.Count > 0)
        {
            if (firstData.addPoints == null)
            {
                firstData.addPoints = new List<RoomPointDto>();
            }

            foreach (RoomPointDto _pd in addPoints)
            {
                RoomPointDto newDto = _pd.Clone();
                firstData.addPoints.Add(newDto);
            }
        }
        if (delPoints != null && delPoints.Count > 0)
        {
            if (firstData.delPoints == null)
            {
                firstData.delPoints = new List<RoomPointDto>();
            }
            foreach (RoomPointDto _pd in delPoints)
            {
                RoomPointDto newDto = _pd.Clone();
                firstData.delPoints.Add(newDto);
            }
        }

        // The list is new, but the GameObjects in it are the ones passed in.
        if (delPointGObjs != null && delPointGObjs.Count > 0)
        {
            if (firstData.delPointGObjs == null)
            {
                firstData.delPointGObjs = new List<GameObject>();
            }

            foreach (GameObject _pd in delPointGObjs)
            {
                firstData.delPointGObjs.Add(_pd);
            }
        }

        if (delWallGObjs != null && delWallGObjs.Count > 0)
        {
            if (firstData.delWallGObjs == null)
            {
                firstData.delWallGObjs = new List<GameObject>();
            }

            foreach (GameObject _pd in delWallGObjs)
            {
                firstData.delWallGObjs.Add(_pd);
            }
        }

        if (addWalls != null && addWalls.Count > 0)
        {
            if (firstData.addWalls == null)
            {
                firstData.addWalls = new List<RoomWallDto>();
            }

            foreach (RoomWallDto _pd in addWalls)
            {
                RoomWallDto newDto = _pd.Clone();
                firstData.addWalls.Add(newDto);
            }
        }
        if (delWalls != null && delWalls.Count > 0)
        {
            if (firstData.delWalls == null)
            {
                firstData.delWalls = new List<RoomWallDto>();
            }
            foreach (RoomWallDto _pd in delWalls)
            {
                RoomWallDto newDto = _pd.Clone();
                firstData.delWalls.Add(newDto);
            }
        }

        // These are the products that UndoDeleteRoom revives, RedoDeleteRoom deletes and
        // DeleteProGObj checks for DeleteRoom records.
        if (delProducts != null && delProducts.Count > 0)
        {
            if (firstData.delProducts == null)
            {
                firstData.delProducts = new List<RoomProductDto>();
            }
            foreach (RoomProductDto _pd in delProducts)
            {
                RoomProductDto newDto = _pd.Clone();
                firstData.delProducts.Add(newDto);
            }
        }
        //当前受影响的家具
        if (onCurrentProducts != null && onCurrentProducts.Count > 0)
        {
            if (firstData.onCurrentProducts == null)
            {
                firstData.onCurrentProducts = new List<RoomProductDto>();
            }
            // For MoveFurniture and RotationFurniture these companion products are replayed one at
            // a time along with the main product. ModifyAroundAngle swaps their coordinate and
            // angle in place.
            foreach (RoomProductDto _pd in onCurrentProducts)
            {
                RoomProductDto newDto = _pd.Clone();
                firstData.onCurrentProducts.Add(newDto);
            }
        }
        //当前受影响的房间
        if (currentRooms != null && currentRooms.Count > 0)
        {
            if (firstData.currentRooms == null)
            {
                firstData.currentRooms = new List<RoomDto>();
            }
            foreach (RoomDto _pd in currentRooms)
            {
                RoomDto newDto = _pd.Clone();
                firstData.currentRooms.Add(newDto);
            }
        }

        // Group handlers read houseGroupPro for the group GUID and for its recorded coordinate,
        // FlipStatus, angel and Products list.
        if (cGroupPro != null)
        {
            firstData.houseGroupPro = cGroupPro.Clone();
        }
        if (cAroundPro != null)
        {
            firstData.houseProAround = cAroundPro.Clone();
        }
        // houseGroupProList holds the groups removed with a room (DeleteRoom) or the child groups
        // of a split group (SplitGroup).
        if (cGroupList != null && cGroupList.Count > 0)
        {
            if (firstData.houseGroupProList == null)
            {
                firstData.houseGroupProList = new List<HouseGroupProduct>();
            }
            foreach (HouseGroupProduct hg in cGroupList)
            {
                HouseGroupProduct newDto = hg.Clone();
                firstData.houseGroupProList.Add(newDto);
            }
        }
        _my2DUndoAndRedoList.Add(firstData);

        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            //删除次记录对应的游戏物体
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }

        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();

        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type+"   end");
    }
    //设置回退和前进的是否可用
    public void setUndoRedoStatus()
    {
        // Both flags come from the cursor alone. canUndo is set when at least one record is
        // applied, and canRedo when any record lies past the cursor. Example: 4 records with the
        // cursor at 4 allow undo only, the cursor at 0 allows redo only, and an empty list allows
        // neither. The flags reach the scene controller as a JSON string made by LitJson.
        UndoRedoDisplayStatusData undoRedoStatus = new UndoRedoDisplayStatusData();

        if (curUndoAndRedoNum > 0)
        {
            undoRedoStatus.canUndo = true;
        }
        else
        {
            undoRedoStatus.canUndo = false;
        }

        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            undoRedoStatus.canRedo = true;
        }
        else
        {
            undoRedoStatus.canRedo = false;
        }

        string undoRedoStatusStr = LitJson.JsonMapper.ToJson(undoRedoStatus);

        CSencesController.Instance.fnUndoOrRedoDisplayStatus(undoRedoStatusStr);
    }

    /// <summary>
    /// /撤销或者前进操作
    /// </summary>
    /// <param name="status">撤销或者是前进</param>
    public void UndoOrRedoOperation(UndoOrRedoStatus status)
    {
        // When ProviderVersion and ProviderType are both 2, this list is bypassed: the
        // accurate-draw controller runs its own undo or redo coroutine, the cursor does not move
        // and setUndoRedoStatus is not called. isBeginUndoOrRedo is raised before the coroutine
        // starts, and the check just below then rejects further presses until the flag is cleared.
        if (ShareMethods.currentProgramData.ProviderVersion == 2 && ShareMethods.currentProgramData.ProviderType == 2) //自定义画线户型 + 软装
        {
            if (isBeginUndoOrRedo)
                return;
            if (status == UndoOrRedoStatus.UndoStatus)
            {
                isBeginUndoOrRedo = true;
                StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(false));
            }
            else if (status == UndoOrRedoStatus.RedoStatus)
            {
                isBeginUndoOrRedo = true;
                StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
            }
            return;
        }
        // The same flag guards the list-based path, so a free-draw replay that raised it blocks
        // the next press until it is cleared.
        if (isBeginUndoOrRedo)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            //还有回退次数 并且发生变化的时候
            if (curUndoAndRedoNum > 0)
            {
                // The record just below the cursor is the most recent applied one. Example: with
                // the cursor at 3, record 2 is replayed and the cursor ends at 2.
                My2DUndoAndRedoData _data = _my2DUndoAndRedoList[curUndoAndRedoNum - 1];
                Undo(_data);
                //回退次数定位 -- 位操作必须放在Undo操作后面
                curUndoAndRedoNum--;
                // The wall dimension labels are rebuilt after every list-based undo or redo,
                // whatever the record type.
                DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
            }
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            //还 记录列表中的个数大于当前回退次数才会有前进的意义
            if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
            {
                // Redo replays the record at the cursor itself, which is the oldest record still
                // undone.
                My2DUndoAndRedoData _data = _my2DUndoAndRedoList[curUndoAndRedoNum];
                Redo(_data);
                //前进次数定位 -- 位操作必须放在Undo操作后面
                curUndoAndRedoNum++;
                DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
            }
        }

        //根据现在的记录数量重置可否回退，可否前进等手势
        setUndoRedoStatus();
    }

    /// <summary>
    /// Maps each record type to its handler in the undo direction. The drawing edits BiHeRoom,
    /// DrawRoomPoint, DrawRectRoom, MoveWall, MovePoint, DeleteWall, DeletePoint and SplitWall all
    /// end in UndoDrawHouseV2. AddFloor, ChangeThickness, MirrorDoorOrWin and ChangeDoorOrWin take
    /// no direction, because applying the record and storing the live state back into it is its own
    /// inverse. Types not listed in the switch do nothing.
    /// </summary>
    void Undo(My2DUndoAndRedoData _data)
    {
        switch (_data.type)
        {
            case UndoOrRedoType.BiHeRoom:
                UndoOrRedoBiHeRoom(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DrawRoomPoint:
                UndoOrRedoDrawRoomPoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DrawRectRoom:
                UndoOrRedoDrawRectRoom(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DeleteRoom:
                UndoOrRedoDeleteRoom(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.AddFloor:
                UndoOrRedoAddFloor(_data.roomDto);
                break;
            case UndoOrRedoType.AddFurniture:
                UndoOrRedoAddFurniture(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.AddDoorOrWin:
                UndoOrRedoAddDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ReplaceDoorWin:
                UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MoveDoorOrWin:
                UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MoveFurniture:
                // The main product is replayed first, then each product moved along with it, then
                // the bedding product if the record has one.
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                {
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
                if(_data.beddingDto!=null)
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.beddingDto, _data.type, _data);
                }
                break;
            case UndoOrRedoType.RotationFurniture:
                // Same parts as MoveFurniture, but the bedding comes before the companions. Each
                // call swaps one product's recorded and live placement.
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                if(_data.beddingDto!=null)
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.beddingDto, _data.type, _data);
                }
                if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                {
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
                break;
            case UndoOrRedoType.MirrorFurniture:
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                break;
            case UndoOrRedoType.DeleteFurniture:
                UndoOrRedoDeleteFurniture(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ChangeThickness:
                UndoOrRedoWallThickness(_data);
                break;
            case UndoOrRedoType.SplitWall:
                UndoOrRedoSplitWall(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DeleteWall:
                UndoOrRedoDeleteWall(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MoveWall:
                UndoOrRedoMoveWall(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MovePoint:
                UndoOrRedoMovePoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MirrorDoorOrWin:
                UndoOrRedoSMirrorDoorWin(_data);
                break;
            case UndoOrRedoType.DeleteDoorOrWin:
                UndoOrRedoDeleteDoorWin(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ChangeDoorOrWin:
                UndoOrRedoChangeSizeWinAndDoorHole(_data);
                break;
            case UndoOrRedoType.DeletePoint:
                UndoOrRedoDeletePoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.AddGroup:
                UndoOrRedoAddGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MoveGroup:
                UndoOrRedoMoveGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MirrorGroup:
                UndoOrRedoMirrorGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DeleteGroup:
                UndoOrRedoDeleteGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.CopyGroup:
                UndoOrRedoCopyGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.RotationGroup:
                UndoOrRedoRotateGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.SplitGroup:
                UndoOrRedoSplitGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.CreateAround:
                UndoOrRedoCreateAround(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ModifyAround:

                break;
            case UndoOrRedoType.ModifyAroundAngle:
                UndoOrRedoModifyAroundAngle(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ChangeSuCai:
                UndoOrRedoChangeProductSize(UndoOrRedoStatus.UndoStatus,_data);
                break;
            // Each free-draw case raises isBeginUndoOrRedo before calling its handler. Within this
            // class only UndoOrRedoFreeDrawAddFirstPoint clears it again.
            case UndoOrRedoType.FreeDrawAddFirstPoint:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawAddSecondPoint:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawAddPoint:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawBiHe:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawChangeWallLength:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus.UndoStatus, _data);
                break;
        }
    }
    /// <summary>
    /// Mirror of Undo in the redo direction. The direction-free handlers are called exactly as in
    /// Undo, so a redo reapplies what the previous undo stored in the record.
    /// </summary>
    void Redo(My2DUndoAndRedoData _data)
    {
        switch (_data.type)
        {
            case UndoOrRedoType.BiHeRoom:
                UndoOrRedoBiHeRoom(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DrawRoomPoint:
                UndoOrRedoDrawRoomPoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DrawRectRoom:
                UndoOrRedoDrawRectRoom(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DeleteRoom:
                UndoOrRedoDeleteRoom(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.AddFloor:
                UndoOrRedoAddFloor(_data.roomDto);
                break;
            case UndoOrRedoType.AddFurniture:
                UndoOrRedoAddFurniture(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.AddDoorOrWin:
                UndoOrRedoAddDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.ReplaceDoorWin:
                UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MoveDoorOrWin:
                UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MoveFurniture:
                if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
                else
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
                }
                if(_data.beddingDto!=null)
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.beddingDto, _data.type, _data);
                }
                break;
            case UndoOrRedoType.RotationFurniture:
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
                if(_data.beddingDto!=null)
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.beddingDto, _data.type, _data);
                }
                if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                {
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
                break;
            case UndoOrRedoType.MirrorFurniture:
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
                break;
            case UndoOrRedoType.DeleteFurniture:
                UndoOrRedoDeleteFurniture(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.ChangeThickness:
                UndoOrRedoWallThickness(_data);
                break;
            case UndoOrRedoType.SplitWall:
                UndoOrRedoSplitWall(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DeleteWall:
                UndoOrRedoDeleteWall(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MoveWall:
                UndoOrRedoMoveWall(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MovePoint:
                UndoOrRedoMovePoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MirrorDoorOrWin:
                UndoOrRedoSMirrorDoorWin(_data);
                break;
            case UndoOrRedoType.DeleteDoorOrWin:
                UndoOrRedoDeleteDoorWin(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.ChangeDoorOrWin:
                UndoOrRedoChangeSizeWinAndDoorHole(_data);
                break;
            case UndoOrRedoType.DeletePoint:
                UndoOrRedoDeletePoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.AddGroup:
                UndoOrRedoAddGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MoveGroup:
                UndoOrRedoMoveGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MirrorGroup:
                UndoOrRedoMirrorGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DeleteGroup:
                UndoOrRedoDeleteGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.CopyGroup:
                UndoOrRedoCopyGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.RotationGroup:
                UndoOrRedoRotateGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.SplitGroup:
                UndoOrRedoSplitGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.CreateAround:
                UndoOrRedoCreateAround(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.ModifyAround:

                break;
            case UndoOrRedoType.ModifyAroundAngle:
                UndoOrRedoModifyAroundAngle(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.ChangeSuCai:
                UndoOrRedoChangeProductSize(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.FreeDrawAddFirstPoint:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawAddSecondPoint:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawAddPoint:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawBiHe:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawChangeWallLength:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus.RedoStatus, _data);
                break;
        }
    }
    #region 毕和
    /// <summary>
    /// A closed room is replayed by swapping the layout snapshot held in the record.
    /// </summary>
    void UndoOrRedoBiHeRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
    }

    /// <summary>
    /// Removes each given wall through DrawRoomScript.DeleteWall with arguments false and true,
    /// then marks the point deleted and hides it. The point is looked up by GUID in the live data,
    /// so the live DTO changes, not the one passed in.
    /// </summary>
    void UndoBiHeRoom(RoomPointDto pointDto, List<RoomWallDto> wallDtos)
    {
        DrawRoomScript.drawRoomScript.UnselectedRoom();
        if (wallDtos != null)
        {
            foreach (RoomWallDto _wallDto in wallDtos)
            {
                DrawRoomScript.drawRoomScript.DeleteWall(ShareMethods.GetWallGObj(_wallDto), false, true);
            }
        }
        if (pointDto != null)
        {
            RoomPointDto _pDto = ShareMethods.GetPointDataByGUID(pointDto.gUID);
            _pDto.DeleteStatus = 1;
            GameObject pPointObj = ShareMethods.GetPointGObj(_pDto);
            if (pPointObj != null)
            {
                pPointObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reverses UndoBiHeRoom. Each wall is revived through UndoDeleteWall, which also revives its
    /// endpoints, wall products and trims, and then the point is revived explicitly.
    /// </summary>
    void RedoBiHeRoom(RoomPointDto pointDto, List<RoomWallDto> wallDtos)
    {
        if (wallDtos != null)
        {
            foreach (RoomWallDto _wallDto in wallDtos)
            {
                UndoDeleteWall(_wallDto);
            }
        }
        if (pointDto != null)
        {
            RoomPointDto _pDto = ShareMethods.GetPointDataByGUID(pointDto.gUID);
            _pDto.DeleteStatus = 0;
            GameObject pPointObj = ShareMethods.GetPointGObj(_pDto);
            if (pPointObj != null)
            {
                pPointObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Undo puts the editor back into draw-room mode with no first point and destroys that point's
    /// object; redo re-creates the point at the recorded firstPoint. This handler does all its work
    /// synchronously and clears isBeginUndoOrRedo itself.
    /// </summary>
    void UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            FreeDrawRoom.current.haveFirstPoint = false;
            Destroy(FreeDrawRoom.current.firstPointGObj);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            FreeDrawRoom.current.createFiretOrSecondPoint(_data.firstPoint, true, false);
        }
        isBeginUndoOrRedo = false;
    }
    /// <summary>
    /// Undo clears haveSecondPoint, starts the accurate-draw undo coroutine and re-creates the
    /// first point at the recorded position; the coroutine runs up to its first yield before that
    /// call. Redo restores draw mode and haveSecondPoint and starts the redo coroutine. Neither
    /// branch clears isBeginUndoOrRedo here.
    /// </summary>
    void UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            FreeDrawRoom.current.haveSecondPoint = false;
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
            FreeDrawRoom.current.createFiretOrSecondPoint(_data.firstPoint, true, false);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            FreeDrawRoom.current.haveSecondPoint = true;
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(true));
        }
    }
    /// <summary>
    /// Adding an intermediate point is replayed entirely by the accurate-draw coroutines with
    /// argument true; the record's fields are not read.
    /// </summary>
    void UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(true));
        }
    }
    /// <summary>
    /// Undo passes true and redo passes false, whereas the add-point handler passes true in both
    /// directions.
    /// </summary>
    void UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
        }
    }

    /// <summary>
    /// Both directions pass false, the same argument UndoOrRedoOperation uses in its
    /// ProviderVersion/ProviderType 2 path.
    /// </summary>
    void UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(false));
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
        }
    }

    #endregion
    #region 画线
    /// <summary>
    /// Same snapshot swap as a closed room; the record's athenaJsonStr holds the other side of the
    /// edit.
    /// </summary>
    void UndoOrRedoDrawRoomPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
    }

    /// <summary>
    /// Hands the point to DrawRoomScript.undoDrawPoint first. When a wall was drawn together with
    /// the point, only that wall is removed. When there is no wall, the point itself is marked
    /// deleted and hidden, and undoDrawPoint is called again with null.
    /// </summary>
    void UndoDrawRoomPoint(RoomPointDto pointDto, RoomWallDto wallDto)
    {
        DrawRoomScript.drawRoomScript.undoDrawPoint(pointDto);

        if (wallDto != null)
        {
            DrawRoomScript.drawRoomScript.DeleteWall(ShareMethods.GetWallGObj(wallDto), false, true);
        }
        else
        {
            RoomPointDto _pDto = ShareMethods.GetPointDataByGUID(pointDto.gUID);
            _pDto.DeleteStatus = 1;
            GameObject pPointObj = ShareMethods.GetPointGObj(_pDto);
            if (pPointObj != null)
            {
                pPointObj.SetActive(false);
            }
            DrawRoomScript.drawRoomScript.undoDrawPoint(null);
        }
    }

    /// <summary>
    /// Redo counterpart: passes the point to undoDrawPoint and revives the wall, if there is one,
    /// through UndoDeleteWall.
    /// </summary>
    void RedoDrawRoomPoint(RoomPointDto pointDto, RoomWallDto wallDto)
    {
        DrawRoomScript.drawRoomScript.undoDrawPoint(pointDto);

        if (wallDto != null)
        {
            UndoDeleteWall(wallDto);
        }
    }
    #endregion
    #region 画矩形
    void UndoOrRedoDrawRectRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
    }

    /// <summary>
    /// Restores the layout held in the record and leaves the pre-undo layout in its place. First
    /// the active draw modes and the wall selection are ended. Then the Athena solution is loaded
    /// from _data.athenaJsonStr, room DTOs are rebuilt, DeleteObj runs and every wall is reloaded.
    /// Next, doors, windows and holes that carry a product are re-created in two passes. Finally,
    /// draw mode resumes at the recorded last point if it was active.
    /// </summary>
    void UndoDrawHouseV2(My2DUndoAndRedoData _data)
    {
        // Records whether draw-room mode was on before EndDrawRoom, so that BeginDrawRoom can
        // restart it at the end.
        bool isDrawSense = false;

        DrawRoomScript.drawRoomScript.UnselectedRoom();

        if (DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            isDrawSense = true;
            DrawRoomScript.drawRoomScript.EndDrawRoom();
        }
        if (DrawRoomScript.drawRoomScript.isDrawRectRoom)
        {
            DrawRoomScript.drawRoomScript.EndRectDrawRoom();
        }
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {
            WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(DrawRoomScript.drawRoomScript.currentChooseWall, 0);
            DrawRoomScript.drawRoomScript.clearCurChooseWall();
        }
        // The live JSON is saved before the recorded one is loaded and goes back into the record
        // near the end, so the next replay toggles back. Example: the record holds layout A and
        // the screen shows B; after the undo the screen shows A and the record holds B.
        string athenaJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;
        DrawHouseV2SenseController.Instance.SetAthenaHouseLayoutSolutionByJson(_data.athenaJsonStr);
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
        DrawHouseV2SenseController.Instance.DeleteObj();
        ShareMethods.showOrHidden2DRoomPoint(false);
        // ReloadAllWall gets the WallList only after the room DTOs have been rebuilt from the
        // restored solution.
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);

        // The first pass only collects product IDs: live, non-Gaia-default openings on live walls
        // with a non-empty doorProductID, each ID once. This lets the products be fetched in a
        // single fnGetProductsByIDs call.
        List<string> addProductIDs = new List<string>();
        for (int j = 0; j < ShareMethods.currentProgramData.WallList.Count; j++)
        {
            RoomWallDto _wallDto = ShareMethods.currentProgramData.WallList[j];

            if (_wallDto.IsNullOrDeleted())
                continue;
            if (_wallDto.WallDoorList != null && _wallDto.WallDoorList.Count > 0)
            {
                for (int i = 0; i < _wallDto.WallDoorList.Count; i++)
                {
                    if (_wallDto.WallDoorList[i] == null || _wallDto.WallDoorList[i].DeleteStatus == 1)
                        continue;
                    if (!_wallDto.WallDoorList[i].isGaiaDefault && !string.IsNullOrEmpty(_wallDto.WallDoorList[i].doorProductID))
                    {
                        if (!addProductIDs.Contains(_wallDto.WallDoorList[i].doorProductID))
                        {
                            addProductIDs.Add(_wallDto.WallDoorList[i].doorProductID);
                        }
                    }
                }
            }
            if (_wallDto.WallWindowList != null && _wallDto.WallWindowList.Count > 0)
            {
                for (int i = 0; i < _wallDto.WallWindowList.Count; i++)
                {
                    if (_wallDto.WallWindowList[i] == null || _wallDto.WallWindowList[i].DeleteStatus == 1)
                        continue;
                    // Windows and holes also store their product ID in doorProductID.
                    if (!_wallDto.WallWindowList[i].isGaiaDefault && !string.IsNullOrEmpty(_wallDto.WallWindowList[i].doorProductID))
                    {
                        if (!addProductIDs.Contains(_wallDto.WallWindowList[i].doorProductID))
                        {
                            addProductIDs.Add(_wallDto.WallWindowList[i].doorProductID);
                        }
                    }
                }
            }
            if (_wallDto.WallHoleList != null && _wallDto.WallHoleList.Count > 0)
            {
                for (int i = 0; i < _wallDto.WallHoleList.Count; i++)
                {
                    if (_wallDto.WallHoleList[i] == null || _wallDto.WallHoleList[i].DeleteStatus == 1)
                        continue;
                    if (!_wallDto.WallHoleList[i].isGaiaDefault && !string.IsNullOrEmpty(_wallDto.WallHoleList[i].doorProductID))
                    {
                        if (!addProductIDs.Contains(_wallDto.WallHoleList[i].doorProductID))
                        {
                            addProductIDs.Add(_wallDto.WallHoleList[i].doorProductID);
                        }
                    }
                }
            }
        }
        // One call fetches the products for all collected IDs. When GetProductDto yields null for
        // an opening, no loading box is made for it.
        Dictionary<string, Products> currentPros = CSencesController.Instance.fnGetProductsByIDs(addProductIDs);
        // Holds the GUIDs of openings already handled, so an opening that appears on two walls is
        // processed only once.
        List<string> alraedy = new List<string>();
        for (int j = 0; j < ShareMethods.currentProgramData.WallList.Count; j++)
        {
            RoomWallDto _wallDto = ShareMethods.currentProgramData.WallList[j];

            if (_wallDto.IsNullOrDeleted())
                continue;
            GameObject pointsObj = ShareMethods.GetWallGObj(_wallDto);
            if (_wallDto.WallDoorList != null && _wallDto.WallDoorList.Count > 0)
            {
                for (int i = 0; i < _wallDto.WallDoorList.Count; i++)
                {
                    // This pass filters on DeleteStatus and on the GUIDs already handled, then
                    // skips any opening whose GUID already names a child of the wall object.
                    if (_wallDto.WallDoorList[i].DeleteStatus == 1 || alraedy.Contains(_wallDto.WallDoorList[i].gUID))
                        continue;
                    alraedy.Add(_wallDto.WallDoorList[i].gUID);

                    // A child named with the opening's GUID means the opening is already drawn, so
                    // no second one is created.
                    if (ShareMethods.GetSubGameObjectBySubName(pointsObj, _wallDto.WallDoorList[i].gUID))
                    {
                        continue;
                    }
                    Products pDto = currentPros.GetProductDto(_wallDto.WallDoorList[i].doorProductID);
                    if (pDto != null)
                    {
                        // The button image is requested before the 2D loading box is created from
                        // the product.
                        DownloadManage.downloadManage.downloadButtonImageUrl(pDto.ButtonImageUrl, pDto);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_wallDto.WallDoorList[i], null, null, pDto);
                    }
                }
            }
            if (_wallDto.WallWindowList != null && _wallDto.WallWindowList.Count > 0)
            {
                for (int i = 0; i < _wallDto.WallWindowList.Count; i++)
                {
                    if (_wallDto.WallWindowList[i].DeleteStatus == 1 || alraedy.Contains(_wallDto.WallWindowList[i].gUID))
                        continue;

                    alraedy.Add(_wallDto.WallWindowList[i].gUID);

                    if (ShareMethods.GetSubGameObjectBySubName(pointsObj, _wallDto.WallWindowList[i].gUID))
                    {
                        continue;
                    }
                    Products pDto = currentPros.GetProductDto(_wallDto.WallWindowList[i].doorProductID);
                    if (pDto != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(pDto.ButtonImageUrl, pDto);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _wallDto.WallWindowList[i], null, pDto);
                    }
                }
            }
            if (_wallDto.WallHoleList != null && _wallDto.WallHoleList.Count > 0)
            {
                for (int i = 0; i < _wallDto.WallHoleList.Count; i++)
                {
                    if (_wallDto.WallHoleList[i].DeleteStatus == 1 || alraedy.Contains(_wallDto.WallHoleList[i].gUID))
                        continue;
                    alraedy.Add(_wallDto.WallHoleList[i].gUID);

                    if (ShareMethods.GetSubGameObjectBySubName(pointsObj, _wallDto.WallHoleList[i].gUID))
                    {
                        continue;
                    }
                    Products pDto = currentPros.GetProductDto(_wallDto.WallHoleList[i].doorProductID);
                    if (pDto != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(pDto.ButtonImageUrl, pDto);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _wallDto.WallHoleList[i], pDto);
                    }
                }
            }
        }

        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
        // The swap completes here: the record now holds the layout that was live before this undo.
        _data.athenaJsonStr = athenaJson;
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();

        // Draw mode resumes only if it was on. The last point comes from the record's
        // drawRoomLastPointGUID, and the selection highlight moves from the old origin point to
        // that point's object.
        if (isDrawSense)
        {
            DrawRoomScript.drawRoomScript.BeginDrawRoom();
            if (_data.drawRoomLastPointGUID != null)
            {
                AthenaPoint lastPoint = AthenaPoint.getAthenaPointByGUID(_data.drawRoomLastPointGUID);
                if (lastPoint != null)
                {
                    // The restored point is passed to DORBERIX.DrawRoom.RecordLastPoint before
                    // gaOrigenPoint is reassigned.
                    DORBERIX.DrawRoom.RecordLastPoint(lastPoint);
                    if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                    {
                        DrawHouseImage.current.setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
                    }
                    DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(lastPoint);
                    if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                    {
                        DrawHouseImage.current.setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same snapshot swap as UndoDrawHouseV2, but it does not re-create door and window loading
    /// boxes or restore a last draw point; draw mode restarts without an origin.
    /// </summary>
    void RedoDrawHouseV2(My2DUndoAndRedoData _data)
    {
        bool isDrawSense = false;

        DrawRoomScript.drawRoomScript.UnselectedRoom();

        if (DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            isDrawSense = true;
            DrawRoomScript.drawRoomScript.EndDrawRoom();
        }
        if (DrawRoomScript.drawRoomScript.isDrawRectRoom)
        {
            DrawRoomScript.drawRoomScript.EndRectDrawRoom();
        }
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {
            WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(DrawRoomScript.drawRoomScript.currentChooseWall, 0);
            DrawRoomScript.drawRoomScript.clearCurChooseWall();
        }
        // The live layout is saved, the recorded one loaded, and the live one stored back, so undo
        // and redo alternate between the same two strings.
        string athenaJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;
        DrawHouseV2SenseController.Instance.SetAthenaHouseLayoutSolutionByJson(_data.athenaJsonStr);
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
        DrawHouseV2SenseController.Instance.DeleteObj();
        ShareMethods.showOrHidden2DRoomPoint(false);
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
        _data.athenaJsonStr = athenaJson;
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();

        if (isDrawSense)
        {
            DrawRoomScript.drawRoomScript.BeginDrawRoom();
        }
    }

    //当前撤销的是画的矩形房间
    void UndoDrawRectRoom(List<RoomPointDto> addPoints, List<RoomPointDto> delPoints, List<RoomWallDto> addWalls, List<RoomWallDto> delWalls)
    {
        //让添加的隐藏 点
        if (addPoints != null && addPoints.Count > 0)
        {
            // Undoes a rectangle through status flags instead of a snapshot. Added points and
            // walls are hidden and marked deleted, removed ones are shown and revived, and 3D
            // walls follow. Then CycleAllLine recomputes rooms from WallList and the dimension
            // labels are rebuilt.
            List<string> addPointGUIDs = new List<string>();
            foreach (RoomPointDto _dto in addPoints)
            {
                addPointGUIDs.Add(_dto.gUID);
                if (ShareMethods.GetPointGObj(_dto) != null)
                {
                    GameObject pointObj = ShareMethods.GetPointGObj(_dto);
                    if (pointObj != null)
                    {
                        pointObj.SetActive(false);
                    }
                }
            }
            foreach (RoomPointDto _relationPointDto in ShareMethods.currentProgramData.PointList)
            {
                // Points that are already deleted are skipped, so only live ones flip to 1.
                if (_relationPointDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (addPointGUIDs.Contains(_relationPointDto.gUID))
                {
                    _relationPointDto.DeleteStatus = 1;
                }
            }
        }
        //让删除的显示
        if (delPoints != null && delPoints.Count > 0)
        {
            List<string> delPointGUIDs = new List<string>();
            foreach (RoomPointDto _dto in delPoints)
            {
                delPointGUIDs.Add(_dto.gUID);
                GameObject pointObj = ShareMethods.GetPointGObj(_dto);
                if (pointObj != null)
                {
                    pointObj.SetActive(true);
                }
            }
            // Reviving needs no status check; every matching point is set to 0.
            foreach (RoomPointDto _relationPointDto in ShareMethods.currentProgramData.PointList)
            {
                if (delPointGUIDs.Contains(_relationPointDto.gUID))
                {
                    _relationPointDto.DeleteStatus = 0;
                }
            }
        }
        //让添加的隐藏 线
        if (addWalls != null && addWalls.Count > 0)
        {
            List<string> addWallGUIDs = new List<string>();
            foreach (RoomWallDto _dto in addWalls)
            {
                addWallGUIDs.Add(_dto.gUID);
                GameObject wallObj = ShareMethods.GetWallGObj(_dto);
                if (wallObj != null)
                {
                    wallObj.SetActive(false);
                }
            }
            foreach (RoomWallDto _relationWallDto in ShareMethods.currentProgramData.WallList)
            {
                if (_relationWallDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (addWallGUIDs.Contains(_relationWallDto.gUID))
                {
                    _relationWallDto.DeleteStatus = 1;

                    // The 3D wall is hidden only for walls that were still live.
                    Set3DWallActive(_relationWallDto.gUID, false);
                }
            }
        }
        //让删除的显示
        if (delWalls != null && delWalls.Count > 0)
        {
            List<string> delWallGUIDs = new List<string>();
            foreach (RoomWallDto _dto in delWalls)
            {
                delWallGUIDs.Add(_dto.gUID);
                GameObject wallObj = ShareMethods.GetWallGObj(_dto);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
            }
            foreach (RoomWallDto _relationWallDto in ShareMethods.currentProgramData.WallList)
            {
                if (delWallGUIDs.Contains(_relationWallDto.gUID))
                {
                    _relationWallDto.DeleteStatus = 0;

                    Set3DWallActive(_relationWallDto.gUID, true);
                }
            }

        }
        // The out list of rooms from CycleAllLine is not read here.
        List<RoomDto> _rooms = null;
        DrawHouseImage.current.CycleAllLine(ShareMethods.currentProgramData.WallList, true, true, out _rooms);
        //重新生成文字标记
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
    }
    //当前回退撤销表达是矩形房间
    void RedoDrawRectRoom(List<RoomPointDto> addPoints, List<RoomPointDto> delPoints, List<RoomWallDto> addWalls, List<RoomWallDto> delWalls)
    {
        //让添加的显示
        if (addPoints != null && addPoints.Count > 0)
        {
            // Exact reverse of UndoDrawRectRoom: added points and walls come back and removed ones
            // are hidden. Entries that are already deleted are skipped when hiding.
            List<string> addPointGUIDs = new List<string>();
            foreach (RoomPointDto _dto in addPoints)
            {
                addPointGUIDs.Add(_dto.gUID);
                GameObject pointObj = ShareMethods.GetPointGObj(_dto);
                if (pointObj != null)
                {
                    pointObj.SetActive(true);
                }
            }
            foreach (RoomPointDto _relationPointDto in ShareMethods.currentProgramData.PointList)
            {
                if (addPointGUIDs.Contains(_relationPointDto.gUID))
                {
                    _relationPointDto.DeleteStatus = 0;
                }
            }
        }
        //让删除的隐藏
        if (delPoints != null && delPoints.Count > 0)
        {
            List<string> delPointGUIDs = new List<string>();
            foreach (RoomPointDto _dto in delPoints)
            {
                delPointGUIDs.Add(_dto.gUID);
                GameObject pointObj = ShareMethods.GetPointGObj(_dto);
                if (pointObj != null)
                {
                    pointObj.SetActive(false);
                }
            }
            foreach (RoomPointDto _relationPointDto in ShareMethods.currentProgramData.PointList)
            {
                if (_relationPointDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (delPointGUIDs.Contains(_relationPointDto.gUID))
                {
                    _relationPointDto.DeleteStatus = 1;
                }
            }

        }
        //让添加的显示
        if (addWalls != null && addWalls.Count > 0)
        {
            List<string> addWallGUIDs = new List<string>();
            foreach (RoomWallDto _dto in addWalls)
            {
                addWallGUIDs.Add(_dto.gUID);
                GameObject wallObj = ShareMethods.GetWallGObj(_dto);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
            }
            foreach (RoomWallDto _relationWallDto in ShareMethods.currentProgramData.WallList)
            {
                if (addWallGUIDs.Contains(_relationWallDto.gUID))
                {
                    _relationWallDto.DeleteStatus = 0;
                    Set3DWallActive(_relationWallDto.gUID, true);
                }
            }
        }
        //让删除的隐藏
        if (delWalls != null && delWalls.Count > 0)
        {
            List<string> delWallGUIDs = new List<string>();
            foreach (RoomWallDto _dto in delWalls)
            {
                delWallGUIDs.Add(_dto.gUID);
                GameObject wallObj = ShareMethods.GetWallGObj(_dto);
                if (wallObj != null)
                {
                    wallObj.SetActive(false);
                }
            }
            foreach (RoomWallDto _relationWallDto in ShareMethods.currentProgramData.WallList)
            {
                if (_relationWallDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (delWallGUIDs.Contains(_relationWallDto.gUID))
                {
                    _relationWallDto.DeleteStatus = 1;
                    Set3DWallActive(_relationWallDto.gUID, false);
                }
            }

        }
        List<RoomDto> _rooms = null;
        DrawHouseImage.current.CycleAllLine(ShareMethods.currentProgramData.WallList, true, true, out _rooms);
        //重新生成文字标记
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
    }
    #endregion
    #region 删除房间
    void UndoOrRedoDeleteRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            // The record's own delete lists are passed, so the same sets are revived on undo and
            // removed on redo.
            UndoDeleteRoom(_data, _data.delPoints, _data.delWalls, _data.delProducts);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeleteRoom(_data, _data.delPoints, _data.delWalls, _data.delProducts);
        }
    }

    /// <summary>
    /// Revives what a room deletion removed: floor products, groups and their products, walls, and
    /// the room's BoDaXian entries. Walls come back through UndoDeleteWall together with their
    /// endpoints, wall products and trims. The Athena rooms are then rebuilt from the DTOs.
    /// delPoints is not read here; the points return with their walls.
    /// </summary>
    void UndoDeleteRoom(My2DUndoAndRedoData _data, List<RoomPointDto> delPoints, List<RoomWallDto> delWalls, List<RoomProductDto> delPros)
    {
        #region 200417
        if (delPros != null && delPros.Count > 0)
        {
            List<string> delProGUIDs = new List<string>();
            foreach (RoomProductDto _dto in delPros)
            {
                delProGUIDs.Add(_dto.gUID);
            }
            for (int j = 0; j < ShareMethods.currentProgramData.RoomProductDtoList.Count; j++)
            {
                RoomProductDto _relationProductDto = ShareMethods.currentProgramData.RoomProductDtoList[j];
                if (_relationProductDto == null)
                {
                    continue;
                }
                if (delProGUIDs.Contains(_relationProductDto.gUID))
                {
                    // Only products without a wallGUID are revived here. Wall-mounted ones are
                    // revived by UndoDeleteWall when their wall comes back, and there only their
                    // 3D object is shown.
                    if (_relationProductDto.wallGUID == null || _relationProductDto.wallGUID.Length == 0)
                    {
                        _relationProductDto.DeleteStatus = 0;
                        GameObject pro3dObj = ShareMethods.GetProduct3DGObj(_relationProductDto.gUID);
                        if (pro3dObj != null)
                        {
                            pro3dObj.SetActive(true);
                        }
                        GameObject proObj = ShareMethods.GetProductGObj(_relationProductDto.gUID);
                        if (proObj != null)
                        {
                            proObj.SetActive(true);
                        }
                    }
                }
            }
        }

        if (_data.houseGroupProList != null && _data.houseGroupProList.Count > 0)
        {
            List<string> delGroupGUIDs = new List<string>();
            foreach (HouseGroupProduct _dto in _data.houseGroupProList)
            {
                delGroupGUIDs.Add(_dto.GUID);
            }
            for (int j = 0; j < ShareMethods.currentProgramData.groupProductList.Count; j++)
            {
                HouseGroupProduct _relationProductDto = ShareMethods.currentProgramData.groupProductList[j];

                if (delGroupGUIDs.Contains(_relationProductDto.GUID))
                {
                    // The group and every product from GetGroupSubProduct get status 0, and the
                    // group's 2D and 3D nodes are shown; the sub-products' own objects are not
                    // touched here.
                    _relationProductDto.DeleteStatus = 0;
                    List<string> subIDs = ShareMethods.shareMethods.GetGroupSubProduct(_relationProductDto);
                    if (subIDs != null && subIDs.Count > 0)
                    {
                        for (int i = 0; i < subIDs.Count; i++)
                        {
                            RoomProductDto _pDto = ShareMethods.GetProductDataByGUID(subIDs[i]);
                            if (_pDto != null)
                            {
                                _pDto.DeleteStatus = 0;
                            }
                        }
                    }
                    // pro3dObj holds the 2D group node and proObj the 3D one.
                    GameObject pro3dObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(_relationProductDto.GUID);
                    GameObject proObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(_relationProductDto.GUID);
                    if (pro3dObj != null)
                    {
                        pro3dObj.SetActive(true);
                    }
                    if (proObj != null)
                    {
                        proObj.SetActive(true);
                    }
                }
            }
        }


        // Needs delWalls to be non-null. Walls are revived after the products and groups.
        foreach (RoomWallDto _wallDto in delWalls)
        {
            UndoDeleteWall(_wallDto);
        }
        if (_data.roomDto != null && _data.roomDto.BoDaXianList.Count > 0)
        {
            // Each BoDaXian entry's objects are shown, then the entry is attached to a room found
            // from the centre of its points.
            foreach (BoDaXianDto bo in _data.roomDto.BoDaXianList)
            {
                List<GameObject> listData = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(bo, true);
                for (int i = 0; i < listData.Count; i++)
                {
                    if (listData[i] == null)
                    {
                        continue;
                    }
                    listData[i].SetActive(true);
                }
                List<Vector2> vecPoints = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(bo.BoDaXianPoints, true);
                if (vecPoints != null && vecPoints.Count > 0)
                {
                    Vector2 center = ShareMethods.shareMethods.getCenterByPoints(vecPoints);
                    foreach (RoomDto rin in ShareMethods.currentProgramData.RoomList)
                    {
                        if (rin.DeleteStatus == 1)
                        {
                            continue;
                        }
                        // The centre is scaled by exceptNum, and the first live room for which
                        // TriangleInPolygonOuterOther returns false receives the entry. That
                        // room's clone then replaces the record's roomDto.
                        if (!ShareMethods.TriangleInPolygonOuterOther(rin.WallGUIDList, new Vector2(center.x * ShareMethods.exceptNum, center.y * ShareMethods.exceptNum)))
                        {
                            bo.RoomGUID = rin.gUID;
                            bo.DeleteStatus = 0;
                            rin.BoDaXianList.Add(bo);
                            _data.roomDto = rin.Clone();
                            break;
                        }
                    }
                }
            }
        }
        #endregion
        ShareMethods.CheckZuHeBtnShowOrHidden();
        // The Athena rooms are rebuilt from the revived DTOs as the final step.
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
    }

    /// <summary>
    /// Re-applies a room deletion. Points and walls are marked deleted, skipping ones already
    /// deleted, and the removed walls are reloaded. Products go through
    /// ChangeProduct.DeleteFurniture, groups and their products are marked deleted and hidden, and
    /// BoDaXian entries are marked and hidden. The Athena rooms are rebuilt last.
    /// </summary>
    void RedoDeleteRoom(My2DUndoAndRedoData _data, List<RoomPointDto> delPoints, List<RoomWallDto> delWalls, List<RoomProductDto> delPros)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom begin");
        if (delPoints != null && delPoints.Count > 0)
        {
            List<string> delPointGUIDs = new List<string>();
            foreach (RoomPointDto _dto in delPoints)
            {
                delPointGUIDs.Add(_dto.gUID);
                GameObject pointObj = ShareMethods.GetPointGObj(_dto);
                if (pointObj != null)
                {
                    pointObj.SetActive(false);
                }
            }
            foreach (RoomPointDto _relationPointDto in ShareMethods.currentProgramData.PointList)
            {
                if (_relationPointDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (delPointGUIDs.Contains(_relationPointDto.gUID))
                {
                    _relationPointDto.DeleteStatus = 1;
                }
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom delWalls");
        if (delWalls != null && delWalls.Count > 0)
        {
            List<string> delWallGUIDs = new List<string>();
            foreach (RoomWallDto _dto in delWalls)
            {
                delWallGUIDs.Add(_dto.gUID);
            }
            foreach (RoomWallDto _relationWallDto in ShareMethods.currentProgramData.WallList)
            {
                if (_relationWallDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (delWallGUIDs.Contains(_relationWallDto.gUID))
                {
                    _relationWallDto.DeleteStatus = 1;
                }
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom ReloadAllWall");
        // Only the removed walls are passed to ReloadAllWall, after their status has become 1.
        DrawHouseImage.current.ReloadAllWall(true, true, delWalls);
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom delPros");

        if (delPros != null && delPros.Count > 0)
        {
            List<string> delProGUIDs = new List<string>();
            foreach (RoomProductDto _dto in delPros)
            {
                delProGUIDs.Add(_dto.gUID);
            }
            for (int j = 0; j < ShareMethods.currentProgramData.RoomProductDtoList.Count; j++)
            {
                RoomProductDto _relationProductDto = ShareMethods.currentProgramData.RoomProductDtoList[j];
                // Unlike UndoDeleteRoom, products that have a wallGUID are included here.
                if (delProGUIDs.Contains(_relationProductDto.gUID))
                {
                    _relationProductDto.DeleteStatus = 1;
                    GameObject pObj = ShareMethods.GetProductGObj(_relationProductDto.gUID);
                    if (pObj != null)
                    {
                        // The status is set first, and only products that have a 2D object go
                        // through DeleteFurniture.
                        ChangeProduct.Instance.DeleteFurniture(pObj, false, false);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom houseGroupProList");
        if (_data.houseGroupProList != null && _data.houseGroupProList.Count > 0)
        {
            List<string> delGroupGUIDs = new List<string>();
            foreach (HouseGroupProduct _dto in _data.houseGroupProList)
            {
                delGroupGUIDs.Add(_dto.GUID);
            }
            for (int j = 0; j < ShareMethods.currentProgramData.groupProductList.Count; j++)
            {
                HouseGroupProduct _relationProductDto = ShareMethods.currentProgramData.groupProductList[j];
                if (delGroupGUIDs.Contains(_relationProductDto.GUID))
                {
                    _relationProductDto.DeleteStatus = 1;
                    List<string> subIDs = ShareMethods.shareMethods.GetGroupSubProduct(_relationProductDto);
                    if (subIDs != null && subIDs.Count > 0)
                    {
                        for (int i = 0; i < subIDs.Count; i++)
                        {
                            RoomProductDto _pDto = ShareMethods.GetProductDataByGUID(subIDs[i]);
                            if (_pDto != null)
                            {
                                _pDto.DeleteStatus = 1;
                            }
                        }
                    }
                    GameObject pro3dObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(_relationProductDto.GUID);
                    GameObject proObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(_relationProductDto.GUID);
                    if (pro3dObj != null)
                    {
                        pro3dObj.SetActive(false);
                    }
                    if (proObj != null)
                    {
                        proObj.SetActive(false);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom roomDto");
        if (_data.roomDto != null && _data.roomDto.BoDaXianList.Count > 0)
        {
            foreach (BoDaXianDto bo in _data.roomDto.BoDaXianList)
            {
                bo.DeleteStatus = 1;
                List<GameObject> listData = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(bo, false);
                for (int i = 0; i < listData.Count; i++)
                {
                    if (listData[i] == null)
                    {
                        continue;
                    }
                    listData[i].SetActive(false);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom end");
        ShareMethods.CheckZuHeBtnShowOrHidden();
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
    }
    #endregion

    #region 增加地面纹理
    /// <summary>
    /// Direction-free. The record takes the live room's floorTextureID. When the recorded ID was
    /// empty or gave no product, the floor material is reset to GlobalObject.defWallMat and the
    /// live ID is cleared. The product lookup reads the recorded ID before it is overwritten.
    /// </summary>
    void UndoOrRedoAddFloor(RoomDto room)
    {
        Products productData = null;
        if (room.floorTextureID != null && room.floorTextureID.Length > 0)
        {
            productData = CSencesController.Instance.fnGetProducts(room.floorTextureID);
        }


        RoomDto _rDto = null;
        for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
        {
            if (room.DeleteStatus == 1)
            {
                continue;
            }
            if (ShareMethods.currentProgramData.RoomList[i].gUID == room.gUID)
            {
                // The record now holds the live ID, so a later replay works with the texture that
                // is current now.
                room.floorTextureID = ShareMethods.currentProgramData.RoomList[i].floorTextureID;
                _rDto = ShareMethods.currentProgramData.RoomList[i];
                break;
            }
        }

        GameObject floor = ShareMethods.GetFloorGObj(room.gUID);

        if (productData != null)
        {

        }
        else
        {
            floor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            _rDto.floorTextureID = null;
        }
    }
    #endregion
    #region 家居
    void UndoOrRedoAddFurniture(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoAddFurniture(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoAddFurniture(_data);
        }
    }
    /// <summary>
    /// Marks the added product deleted and removes its 2D object through
    /// ChangeProduct.DeleteFurniture. It then calls Destroy with the product GUID on the 2D and 3D
    /// loading-box dictionaries and the waiting-load dictionary. Products of category 3175 with a
    /// BeddingGUID longer than five characters also have their bedding link updated.
    /// </summary>
    void UndoAddFurniture(My2DUndoAndRedoData data)
    {
        RoomProductDto _productDto = data.productDto;
        for (int i = 0; i < ShareMethods.currentProgramData.RoomProductDtoList.Count; i++)
        {
            RoomProductDto _relationProDto = ShareMethods.currentProgramData.RoomProductDtoList[i];
            if (_productDto.gUID == _relationProDto.gUID)
            {
                _relationProDto.DeleteStatus = 1;
                //当增加的是床 并且有床垫的时候
                if (_productDto.categoryID == 3175 && _productDto.BeddingGUID != null && _productDto.BeddingGUID.Length > 5)
                {
                    // The product named by BeddingGUID loses its back-link. If the record names a
                    // previous bedding (lastBeddingDto), the link points to that one instead and
                    // its 2D and 3D objects are shown again.
                    RoomProductDto relationBeddingDto = ShareMethods.GetProductDataByGUID(_productDto.BeddingGUID);
                    if (relationBeddingDto != null)
                    {
                        relationBeddingDto.BeddingGUID = null;
                    }
                    if (data.lastBeddingDto != null)
                    {
                        relationBeddingDto.BeddingGUID = data.lastBeddingDto.gUID;
                        var beddingObj = ShareMethods.GetProductGObj(data.lastBeddingDto.gUID);
                        beddingObj.SetActive(true);
                        var beddingObj3d = ShareMethods.GetProduct3DGObj(data.lastBeddingDto.gUID);
                        if (beddingObj3d != null)
                        {
                            beddingObj3d.SetActive(true);
                        }
                    }
                }
                // This holds the 2D object, and the dictionary cleanup runs only when it exists.
                GameObject pro3dObj = ShareMethods.GetProductGObj(_relationProDto.gUID);
                if (pro3dObj != null)
                {
                    ChangeProduct.Instance.DeleteFurniture(pro3dObj, false, false);
                    DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Destroy(_productDto.gUID);
                    DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(_productDto.gUID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Destroy(_productDto.gUID);
                }
            }
        }
    }
    /// <summary>
    /// Reverse of UndoAddFurniture: status 0, both objects shown, the bedding linked back to this
    /// product and any previous bedding hidden.
    /// </summary>
    void RedoAddFurniture(My2DUndoAndRedoData data)
    {
        RoomProductDto _productDto = data.productDto;
        for (int i = 0; i < ShareMethods.currentProgramData.RoomProductDtoList.Count; i++)
        {
            RoomProductDto _relationProDto = ShareMethods.currentProgramData.RoomProductDtoList[i];
            if (_productDto.gUID == _relationProDto.gUID)
            {
                _relationProDto.DeleteStatus = 0;
                GameObject pro3dObj = ShareMethods.GetProduct3DGObj(_relationProDto.gUID);
                if (pro3dObj != null)
                {
                    pro3dObj.SetActive(true);
                }
                GameObject proObj = ShareMethods.GetProductGObj(_relationProDto.gUID);
                if (proObj != null)
                {
                    proObj.SetActive(true);
                }
                //当增加的是床 并且有床垫的时候
                if (_productDto.categoryID == 3175 && _productDto.BeddingGUID != null && _productDto.BeddingGUID.Length > 5)
                {
                    RoomProductDto relationBeddingDto = ShareMethods.GetProductDataByGUID(_productDto.BeddingGUID);
                    if (relationBeddingDto != null)
                    {
                        relationBeddingDto.BeddingGUID = _productDto.gUID;
                    }
                    if (data.lastBeddingDto != null)
                    {
                        var beddingObj = ShareMethods.GetProductGObj(data.lastBeddingDto.gUID);
                        beddingObj.SetActive(false);
                        var beddingObj3d = ShareMethods.GetProduct3DGObj(data.lastBeddingDto.gUID);
                        if (beddingObj3d != null)
                        {
                            beddingObj3d.SetActive(false);
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region
    void UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoReplaceDoorOrWin(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoReplaceDoorOrWin(_data);
        }
    }

    /// <summary>
    /// Swaps product identity between the record and the live opening. The recorded name,
    /// doorProductID, isGaiaDefault and originalSize go onto the live DTO. A clone of the live DTO,
    /// taken first, replaces the record, and the opening's objects are destroyed and rebuilt. Only
    /// the first non-null recorded DTO is handled, in the order door, window, hole.
    /// </summary>
    private void UndoReplaceDoorOrWin(My2DUndoAndRedoData _data)
    {
        if (_data.doorDto != null)
        {
            RoomWallDto _rWall = null;
            // The host wall is found through wallGUID, or through backWallGUID when wallGUID is
            // null.
            if (_data.doorDto.wallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.doorDto.wallGUID);
            }
            else if (_data.doorDto.backWallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.doorDto.backWallGUID);
            }
            if (_rWall != null)
            {
                RoomWallDoorDto _rDDto = null, _cDDto = null;
                // _rDDto is a clone of the live state before the change, and _cDDto is the live
                // DTO that gets edited.
                foreach (RoomWallDoorDto _r in _rWall.WallDoorList)
                {
                    if (_r.gUID == _data.doorDto.gUID)
                    {
                        _rDDto = _r.Clone();
                        _cDDto = _r;
                        break;
                    }
                }

                _cDDto.name = _data.doorDto.name;
                _cDDto.doorProductID = _data.doorDto.doorProductID;
                _cDDto.isGaiaDefault = _data.doorDto.isGaiaDefault;
                _cDDto.originalSize = _data.doorDto.originalSize;

                string _dGUID = _data.doorDto.gUID + "_3D";
                // The previous state decides which 2D object to remove. A Gaia default door is the
                // child of accurateDraw2DParent named by its GUID; a product door is the 2D object
                // found by its GUID plus _3D.
                if (_rDDto.isGaiaDefault)
                {
                    Destroy(ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _data.doorDto.gUID));
                }
                else
                {
                    Destroy(ShareMethods.GetWinAndDoor2DGObj(_dGUID));
                }

                // The 3D object is looked up across the scene by the same suffixed name.
                Destroy(GameObject.Find(_dGUID));

                // The opening is rebuilt according to its new state. Gaia default openings are
                // redrawn from their DoubleFaceAttachment on the matching Gaia wall, and the
                // others get a 2D loading box for the recorded product.
                if (_cDDto.isGaiaDefault)
                {
                    DoubleFaceAttachment attachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_cDDto.gUID);
                    if (attachment != null)
                    {
                        var gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_rWall.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(attachment,gaiaWall);
                    }
                }
                else
                {
                    Products pDto = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_cDDto, null, null,pDto);
                }
                
                // Storing the prior clone lets the next replay restore it, which is why redo runs
                // the same logic.
                _data.doorDto = _rDDto;
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallDto _rWall = null;
            if (_data.winDto.wallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.winDto.wallGUID);
            }
            else if (_data.winDto.backWallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.winDto.backWallGUID);
            }
            if (_rWall != null)
            {
                RoomWallWindowDto _rDDto = null, _cDDto = null;
                foreach (RoomWallWindowDto _r in _rWall.WallWindowList)
                {
                    if (_r.gUID == _data.winDto.gUID)
                    {
                        _rDDto = _r.Clone();
                        _cDDto = _r;
                        break;
                    }
                }

                _cDDto.name = _data.winDto.name;
                _cDDto.doorProductID = _data.winDto.doorProductID;
                _cDDto.isGaiaDefault = _data.winDto.isGaiaDefault;
                _cDDto.originalSize = _data.winDto.originalSize;
                string _wGUID = _data.winDto.gUID + "_3D";
                Destroy(ShareMethods.GetWinAndDoor2DGObj(_wGUID));

                Destroy(GameObject.Find(_wGUID));

                if (_cDDto.isGaiaDefault)
                {
                    DoubleFaceAttachment attachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_cDDto.gUID);
                    if (attachment != null)
                    {
                        var gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_rWall.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(attachment, gaiaWall);
                    }
                }
                else
                {
                    Products pDto = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _cDDto, null,pDto);
                }

                _data.winDto = _rDDto;
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallDto _rWall = null;
            if (_data.holeDto.wallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.holeDto.wallGUID);
            }
            else if (_data.holeDto.backWallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.holeDto.backWallGUID);
            }
            if (_rWall != null)
            {
                RoomWallHoleDto _rDDto = null, _cDDto = null;
                foreach (RoomWallHoleDto _r in _rWall.WallHoleList)
                {
                    if (_r.gUID == _data.holeDto.gUID)
                    {
                        _rDDto = _r.Clone();
                        _cDDto = _r;
                        break;
                    }
                }

                _cDDto.name = _data.holeDto.name;
                _cDDto.doorProductID = _data.holeDto.doorProductID;
                _cDDto.isGaiaDefault = _data.holeDto.isGaiaDefault;
                _cDDto.originalSize = _data.holeDto.originalSize;

                string _dGUID = _data.holeDto.gUID + "_3D";
                Destroy(ShareMethods.GetWinAndDoor2DGObj(_dGUID));

                Destroy(GameObject.Find(_dGUID));

                if (_cDDto.isGaiaDefault)
                {
                    DoubleFaceAttachment attachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_cDDto.gUID);
                    if (attachment != null)
                    {
                        var gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_rWall.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(attachment, gaiaWall);
                    }
                }
                else
                {
                    Products pDto = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _cDDto, pDto);
                }
                _data.holeDto = _rDDto;
            }
        }
    }

    /// <summary>
    /// Same swap as UndoReplaceDoorOrWin. Replaying the record again restores whatever the undo
    /// replaced.
    /// </summary>
    void RedoReplaceDoorOrWin(My2DUndoAndRedoData _data)
    {
        if (_data.doorDto != null)
        {
            RoomWallDto _rWall = null;
            if (_data.doorDto.wallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.doorDto.wallGUID);
            }
            else if (_data.doorDto.backWallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.doorDto.backWallGUID);
            }
            if (_rWall != null)
            {
                RoomWallDoorDto _rDDto = null, _cDDto = null;
                foreach (RoomWallDoorDto _r in _rWall.WallDoorList)
                {
                    if (_r.gUID == _data.doorDto.gUID)
                    {
                        _rDDto = _r.Clone();
                        _cDDto = _r;
                        break;
                    }
                }

                _cDDto.name = _data.doorDto.name;
                _cDDto.doorProductID = _data.doorDto.doorProductID;
                _cDDto.isGaiaDefault = _data.doorDto.isGaiaDefault;
                _cDDto.originalSize = _data.doorDto.originalSize;

                string _dGUID = _data.doorDto.gUID + "_3D";
                if (_rDDto.isGaiaDefault)
                {
                    Destroy(ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _data.doorDto.gUID));
                }
                else
                {
                    Destroy(ShareMethods.GetWinAndDoor2DGObj(_dGUID));
                }

                Destroy(GameObject.Find(_dGUID));

                if (_cDDto.isGaiaDefault)
                {
                    DoubleFaceAttachment attachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_cDDto.gUID);
                    if (attachment != null)
                    {
                        var gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_rWall.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(attachment, gaiaWall);
                    }
                }
                else
                {
                    Products pDto = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_cDDto, null, null, pDto);
                }

                _data.doorDto = _rDDto;
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallDto _rWall = null;
            if (_data.winDto.wallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.winDto.wallGUID);
            }
            else if (_data.winDto.backWallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.winDto.backWallGUID);
            }
            if (_rWall != null)
            {
                RoomWallWindowDto _rDDto = null, _cDDto = null;
                foreach (RoomWallWindowDto _r in _rWall.WallWindowList)
                {
                    if (_r.gUID == _data.winDto.gUID)
                    {
                        _rDDto = _r.Clone();
                        _cDDto = _r;
                        break;
                    }
                }

                _cDDto.name = _data.winDto.name;
                _cDDto.doorProductID = _data.winDto.doorProductID;
                _cDDto.isGaiaDefault = _data.winDto.isGaiaDefault;
                _cDDto.originalSize = _data.winDto.originalSize;
                string _wGUID = _data.winDto.gUID + "_3D";
                if (_rDDto.isGaiaDefault)
                {
                    Destroy(ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _data.winDto.gUID));
                }
                else
                {
                    Destroy(ShareMethods.GetWinAndDoor2DGObj(_wGUID));
                }

                Destroy(GameObject.Find(_wGUID));

                if (_cDDto.isGaiaDefault)
                {
                    DoubleFaceAttachment attachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_cDDto.gUID);
                    if (attachment != null)
                    {
                        var gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_rWall.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(attachment, gaiaWall);
                    }
                }
                else
                {
                    Products pDto = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _cDDto, null, pDto);
                }

                _data.winDto = _rDDto;
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallDto _rWall = null;
            if (_data.holeDto.wallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.holeDto.wallGUID);
            }
            else if (_data.holeDto.backWallGUID != null)
            {
                _rWall = ShareMethods.GetWallDataByGUID(_data.holeDto.backWallGUID);
            }
            if (_rWall != null)
            {
                RoomWallHoleDto _rDDto = null, _cDDto = null;
                foreach (RoomWallHoleDto _r in _rWall.WallHoleList)
                {
                    if (_r.gUID == _data.holeDto.gUID)
                    {
                        _rDDto = _r.Clone();
                        _cDDto = _r;
                        break;
                    }
                }

                _cDDto.name = _data.holeDto.name;
                _cDDto.doorProductID = _data.holeDto.doorProductID;
                _cDDto.isGaiaDefault = _data.holeDto.isGaiaDefault;
                _cDDto.originalSize = _data.holeDto.originalSize;

                string _dGUID = _data.holeDto.gUID + "_3D";
                Destroy(ShareMethods.GetWinAndDoor2DGObj(_dGUID));

                Destroy(GameObject.Find(_dGUID));

                if (_cDDto.isGaiaDefault)
                {
                    DoubleFaceAttachment attachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_cDDto.gUID);
                    if (attachment != null)
                    {
                        var gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_rWall.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(attachment, gaiaWall);
                    }
                }
                else
                {
                    Products pDto = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _cDDto, pDto);
                }
                _data.holeDto = _rDDto;
            }
        }
    }
    #endregion

    #region 添加门窗
    void UndoOrRedoAddDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoAddDoorOrWin(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoAddDoorOrWin(_data);
        }
    }

    /// <summary>
    /// Deletes the added opening through ChangeDoorWin.delete_DoorAndWindow with its GUID and
    /// false, then removes its waitingLoadDic entry if one exists.
    /// </summary>
    void UndoAddDoorOrWin(My2DUndoAndRedoData _data)
    {
        string guid = string.Empty;
        if (_data.doorDto != null)
        {
            guid = _data.doorDto.gUID;
        }
        else if (_data.winDto != null)
        {
            guid = _data.winDto.gUID;
        }
        else if (_data.holeDto != null)
        {
            guid = _data.holeDto.gUID;
        }
        cChangeDoorWin.delete_DoorAndWindow(guid, false);
        if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(guid))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Remove(guid);
        }
    }

    /// <summary>
    /// Brings back an opening that an undo deleted. The live DTO gets status 0, its 2D object named
    /// by GUID plus _3D is shown, and CreateWinAndDoorWallMesh rebuilds the host wall. If the live
    /// DTO is not found, nothing happens.
    /// </summary>
    void RedoAddDoorOrWin(My2DUndoAndRedoData _data)
    {
        RoomWallDto _wDto = null;
        if (_data.doorDto != null)
        {
            RoomWallDoorDto _dtoD;
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _wDto, out _dtoD);
            if (_dtoD != null)
            {
                _dtoD.DeleteStatus = 0;
                GameObject g2d = ShareMethods.GetWinAndDoor2DGObj(_data.doorDto.gUID + "_3D");
                if (g2d != null)
                {
                    g2d.SetActive(true);
                }
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wDto);
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallWindowDto _dtoD = null;
            ShareMethods.GetWindowInWall(_data.winDto.gUID,out _wDto, out _dtoD);
            if (_dtoD != null)
            {
                _dtoD.DeleteStatus = 0;
                GameObject g2d = ShareMethods.GetWinAndDoor2DGObj(_data.winDto.gUID + "_3D");
                if (g2d != null)
                {
                    g2d.SetActive(true);
                }
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wDto);
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallHoleDto _dtoD = null;
            ShareMethods.GetHoleInWall(_data.holeDto.gUID,out _wDto, out _dtoD);
            if (_dtoD != null)
            {
                _dtoD.DeleteStatus = 0;
                GameObject g2d = ShareMethods.GetWinAndDoor2DGObj(_data.holeDto.gUID + "_3D");
                if (g2d != null)
                {
                    g2d.SetActive(true);
                }
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wDto);
            }
        }
    }
    #endregion
    #region 移动门 + 窗
    /// <summary>
    /// Direction-free swap of an opening's placement. The record and the live DTO trade
    /// distanceFromStart, marginFloor and wallGUID. If the wall changed, the DTO moves between wall
    /// lists, and its 2D and 3D objects are reparented and placed. Example: the record says wall A
    /// at 100 and the live door sits on wall B at 250; one replay puts the door on A at 100 and
    /// leaves B at 250 in the record, and the next replay reverses that.
    /// </summary>
    void UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        RoomWallDto _oWall = null;
        RoomWallDto _nWall = null;
        GameObject g2dObj = null;
        GameObject g3dObj = null;
        RoomWallDoorDto doorDataDto = null;
        RoomWallWindowDto winDataDto = null;
        RoomWallHoleDto holeDataDto = null;
        if (_data.doorDto != null)
        {
            RoomWallDoorDto _dtoD = null;
            // _oWall is the wall that currently holds the opening. _nWall is read from the record
            // before the swap and is where the opening goes.
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _oWall, out _dtoD);
            // If the opening is not found, the replay ends with the record unchanged.
            if (_dtoD == null)
            {
                return;
            }
            doorDataDto = _dtoD;
            double cDistanceFromStart = _data.doorDto.distanceFromStart;
            double cMarginFloor = _data.doorDto.marginFloor;
            _nWall = ShareMethods.GetWallDataByGUID(_data.doorDto.wallGUID);
            _data.doorDto.distanceFromStart = _dtoD.distanceFromStart;
            _data.doorDto.marginFloor = _dtoD.marginFloor;
            _data.doorDto.wallGUID = _oWall.gUID;

            _dtoD.distanceFromStart = cDistanceFromStart;
            _dtoD.marginFloor = cMarginFloor;
            _dtoD.wallGUID = _nWall.gUID;


            Vector2 _pLDto = ShareMethods.GetDisStartPointLocation(_nWall.gUID, _dtoD.distanceFromStart);

            RoomPointDto _startP = null;
            RoomPointDto _endP = null;

            // The target wall's begin and end points give the direction used for the 2D rotation.
            ShareMethods.GetWallBeginAndEndPoint(_nWall, out _startP, out _endP);
            if (_startP == null || _endP == null)
            {
                return;
            }
            Vector2 _sV = new Vector2((float)_startP.x, (float)_startP.y);
            Vector2 _eV = new Vector2((float)_endP.x, (float)_endP.y);
            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_sV, _eV);
            // List membership changes only when the walls differ, and the Contains checks keep
            // each list free of duplicates.
            if (_oWall.gUID != _nWall.gUID)
            {
                if (_oWall.WallDoorList.Contains(_dtoD))
                {
                    _oWall.WallDoorList.Remove(_dtoD);
                }
                if (!_nWall.WallDoorList.Contains(_dtoD))
                {
                    _nWall.WallDoorList.Add(_dtoD);
                }
            }
            GameObject nWallObj = ShareMethods.GetWallGObj(_nWall);
            g2dObj = ShareMethods.GetWinAndDoor2DGObj(_dtoD.gUID);
            if (g2dObj != null)
            {
                if (nWallObj != null)
                {
                    g2dObj.transform.parent = nWallObj.transform;
                }
                // The 2D placement is local to the wall object: the point at distanceFromStart, z
                // set to marginFloor, rotated to the wall direction plus 180 degrees.
                g2dObj.transform.localPosition = new Vector3(_pLDto.x, _pLDto.y, (float)_dtoD.marginFloor);
                g2dObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
            }


            g3dObj = ShareMethods.GetWinAndDoor3DGObj(_dtoD.gUID);
            if (g3dObj != null)
            {
                GameObject _w3dObj = ShareMethods.GetWall3DGObj(_nWall);
                g3dObj.transform.parent = _w3dObj.transform;
                // The 3D object uses the same point divided by exceptNum, with plan y mapped to 3D
                // z and marginFloor to height.
                g3dObj.transform.localPosition = new Vector3(_pLDto.x / ShareMethods.exceptNum, (float)_dtoD.marginFloor / ShareMethods.exceptNum, _pLDto.y / ShareMethods.exceptNum);
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallWindowDto _dtoD = null;
            ShareMethods.GetWindowInWall(_data.winDto.gUID,out _oWall, out _dtoD);
            if (_dtoD == null)
            {
                return;
            }
            double cDistanceFromStart = _data.winDto.distanceFromStart;
            double cMarginFloor = _data.winDto.marginFloor;
            _nWall = ShareMethods.GetWallDataByGUID(_data.winDto.wallGUID);
            winDataDto = _dtoD;
            _data.winDto.distanceFromStart = _dtoD.distanceFromStart;
            _data.winDto.marginFloor = _dtoD.marginFloor;
            _data.winDto.wallGUID = _oWall.gUID;

            _dtoD.distanceFromStart = cDistanceFromStart;
            _dtoD.marginFloor = cMarginFloor;
            _dtoD.wallGUID = _nWall.gUID;

            Vector2 _pLDto = ShareMethods.GetDisStartPointLocation(_nWall.gUID, _dtoD.distanceFromStart);
            RoomPointDto _startP = null;
            RoomPointDto _endP = null;

            ShareMethods.GetWallBeginAndEndPoint(_nWall, out _startP, out _endP);
            if (_startP == null || _endP == null)
            {
                return;
            }
            Vector2 _sV = new Vector2((float)_startP.x, (float)_startP.y);
            Vector2 _eV = new Vector2((float)_endP.x, (float)_endP.y);
            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_sV, _eV);
            if (_oWall.gUID != _nWall.gUID)
            {
                if (_oWall.WallWindowList.Contains(_dtoD))
                {
                    _oWall.WallWindowList.Remove(_dtoD);
                }
                if (!_nWall.WallWindowList.Contains(_dtoD))
                {
                    _nWall.WallWindowList.Add(_dtoD);
                }
            }
            GameObject nWallObj = ShareMethods.GetWallGObj(_nWall);
            g2dObj = ShareMethods.GetWinAndDoor2DGObj(_dtoD.gUID);
            if (g2dObj != null)
            {
                if (nWallObj != null)
                {
                    g2dObj.transform.parent = nWallObj.transform;
                }
                g2dObj.transform.localPosition = new Vector3(_pLDto.x, _pLDto.y, (float)_dtoD.marginFloor);
                g2dObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
            }


            g3dObj = ShareMethods.GetWinAndDoor3DGObj(_dtoD.gUID);
            if (g3dObj != null)
            {
                GameObject _w3dObj = ShareMethods.GetWall3DGObj(_nWall);
                g3dObj.transform.parent = _w3dObj.transform;
                g3dObj.transform.localPosition = new Vector3(_pLDto.x / ShareMethods.exceptNum, (float)_dtoD.marginFloor / ShareMethods.exceptNum, _pLDto.y / ShareMethods.exceptNum);
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallHoleDto _dtoD = null;
            ShareMethods.GetHoleInWall(_data.holeDto.gUID,out _oWall, out _dtoD);
            if (_dtoD == null)
            {
                return;
            }
            double cDistanceFromStart = _data.holeDto.distanceFromStart;
            double cMarginFloor = _data.holeDto.marginFloor;
            _nWall = ShareMethods.GetWallDataByGUID(_data.holeDto.wallGUID);
            holeDataDto = _dtoD;
            _data.holeDto.distanceFromStart = _dtoD.distanceFromStart;
            _data.holeDto.marginFloor = _dtoD.marginFloor;
            _data.holeDto.wallGUID = _oWall.gUID;

            _dtoD.distanceFromStart = cDistanceFromStart;
            _dtoD.marginFloor = cMarginFloor;
            _dtoD.wallGUID = _nWall.gUID;

            Vector2 _pLDto = ShareMethods.GetDisStartPointLocation(_nWall.gUID, _dtoD.distanceFromStart);

            RoomPointDto _startP = null;
            RoomPointDto _endP = null;

            ShareMethods.GetWallBeginAndEndPoint(_nWall, out _startP, out _endP);
            if (_startP == null || _endP == null)
            {
                return;
            }
            Vector2 _sV = new Vector2((float)_startP.x, (float)_startP.y);
            Vector2 _eV = new Vector2((float)_endP.x, (float)_endP.y);
            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_sV, _eV);
            if (_oWall.gUID != _nWall.gUID)
            {
                if (_oWall.WallHoleList.Contains(_dtoD))
                {
                    _oWall.WallHoleList.Remove(_dtoD);
                }
                if (!_nWall.WallHoleList.Contains(_dtoD))
                {
                    _nWall.WallHoleList.Add(_dtoD);
                }
            }
            GameObject nWallObj = ShareMethods.GetWallGObj(_nWall);
            g2dObj = ShareMethods.GetWinAndDoor2DGObj(_dtoD.gUID);
            if (g2dObj != null)
            {
                if (nWallObj != null)
                {
                    g2dObj.transform.parent = nWallObj.transform;
                }
                g2dObj.transform.localPosition = new Vector3(_pLDto.x, _pLDto.y, (float)_dtoD.marginFloor);
                g2dObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
            }

            g3dObj = ShareMethods.GetWinAndDoor3DGObj(_dtoD.gUID);
            if (g3dObj != null)
            {
                GameObject _w3dObj = ShareMethods.GetWall3DGObj(_nWall);
                g3dObj.transform.parent = _w3dObj.transform;
                g3dObj.transform.localPosition = new Vector3(_pLDto.x / ShareMethods.exceptNum, (float)_dtoD.marginFloor / ShareMethods.exceptNum, _pLDto.y / ShareMethods.exceptNum);
            }
        }
        // The mesh of the wall the opening left is rebuilt, and also that of the wall it moved
        // onto when the two differ.
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_oWall);
        if (_oWall != null && _nWall != null && _oWall.gUID != _nWall.gUID)
        {
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_nWall);
        }
    }

    #endregion
    #region
    /// <summary>
    /// Swaps one product's placement between the record and the scene. The recorded coordinate,
    /// flip and angle are read first, and the live DTO's values are then written into the record.
    /// The 2D object moves to the recorded coordinate at z -6 and MoveProductEnd is applied. The
    /// live DTO's coordinate and 3D position follow the 2D object, rotation records are rotated as
    /// well, and the recorded flip is applied last.
    /// </summary>
    void UndoOrRedoChangeFurniture(UndoOrRedoStatus status, RoomProductDto productDto, UndoOrRedoType dataType, My2DUndoAndRedoData _data)
    {
        GameObject proObj = ShareMethods.GetProductGObj(productDto.gUID);
        // A product without a 2D object is skipped completely, and its record stays unchanged.
        if (proObj == null)
        {
            return;
        }

        // coordinate is split on underscores, and its first two parts are read as x and y.
        string[] coor = productDto.coordinate.Split(new char[] { '_' });
        string flipStatus = productDto.FlipStatus;
        double angle = productDto.angle;
        double curAngle = 0f;
        // Undo shows the previous bedding (lastBeddingDto), revives its DTO and sets it as
        // BeddingGUID on the product named by the record's BeddingGUID. Redo hides and deletes
        // that bedding again and points the link back at this product.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            if (_data.lastBeddingDto != null)
            {
                GameObject beddingObj = ShareMethods.GetProductGObj(_data.lastBeddingDto.gUID);
                if (beddingObj != null)
                {
                    beddingObj.SetActive(true);
                }
                GameObject beddingObj3d = ShareMethods.GetProduct3DGObj(_data.lastBeddingDto.gUID);
                if (beddingObj3d != null)
                {
                    beddingObj3d.SetActive(true);
                }
                RoomProductDto _bDto = ShareMethods.GetProductDataByGUID(_data.lastBeddingDto.gUID);
                if (_bDto != null)
                {
                    _bDto.DeleteStatus = 0;
                    RoomProductDto _relationPDto = ShareMethods.GetProductDataByGUID(_data.productDto.BeddingGUID);
                    _relationPDto.BeddingGUID = _bDto.gUID;
                }
            }
        }
        else
        {
            if(_data.lastBeddingDto!=null)
            {
                GameObject beddingObj = ShareMethods.GetProductGObj(_data.lastBeddingDto.gUID);
                if (beddingObj != null)
                {
                    beddingObj.SetActive(false);
                }
                GameObject beddingObj3d = ShareMethods.GetProduct3DGObj(_data.lastBeddingDto.gUID);
                if (beddingObj3d != null)
                {
                    beddingObj3d.SetActive(false);
                }
                RoomProductDto _bDto = ShareMethods.GetProductDataByGUID(_data.lastBeddingDto.gUID);
                if (_bDto != null)
                {
                    _bDto.DeleteStatus = 1;
                    RoomProductDto _relationPDto = ShareMethods.GetProductDataByGUID(_data.productDto.BeddingGUID);
                    _relationPDto.BeddingGUID = _data.productDto.gUID;
                }
            }
        }
        // Only a live (status 0) DTO is read. curAngle keeps its live angle for the rotation undo
        // below.
        for (int i = 0; i < ShareMethods.currentProgramData.RoomProductDtoList.Count; i++)
        {
            RoomProductDto _relationProductDto = ShareMethods.currentProgramData.RoomProductDtoList[i];
            if (_relationProductDto.DeleteStatus == 1)
            {
                continue;
            }
            if (_relationProductDto.gUID == productDto.gUID)
            {
                curAngle = _relationProductDto.angle;
                productDto.coordinate = _relationProductDto.coordinate;
                productDto.FlipStatus = _relationProductDto.FlipStatus;
                productDto.angle = _relationProductDto.angle;
                break;
            }
        }

        proObj.transform.localPosition = new Vector3(float.Parse(coor[0]), float.Parse(coor[1]), -6f);

        // MoveProductEnd runs one extra time while a distance measurement is active.
        if (ShareMethods.shareMethods.isMeasuringDistance)
        {
            CHouse2D.cHouse2D.MoveProductEnd(proObj, false);
        }
        CHouse2D.cHouse2D.MoveProductEnd(proObj, false);




        FurnitureInfo3D _fInfo3D = proObj.GetComponent<FurnitureInfo3D>();
        if (_fInfo3D == null)
        {
            return;
        }
        RoomProductDto _relationProDto = ShareMethods.GetProductDataByGUID(_fInfo3D.myProGUID);


        if (_relationProDto == null)
        {
            return;
        }
        // The coordinate is rewritten in two parts, x_y, from the 2D position.
        _relationProDto.coordinate = proObj.transform.localPosition.x + "_" + proObj.transform.localPosition.y;

        GameObject pro3DObj = ShareMethods.GetProduct3DGObj(_fInfo3D.myProGUID);
        if (pro3DObj != null)
        {
            // The 3D position is the 2D position divided by exceptNum, with plan y as 3D z and
            // marginFloor as height. The room GUID changes only when the position lies inside a
            // room.
            pro3DObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x / ShareMethods.exceptNum, (float)productDto.marginFloor / ShareMethods.exceptNum, proObj.transform.localPosition.y / ShareMethods.exceptNum);
            string _proRoomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(proObj.transform.localPosition.x, proObj.transform.localPosition.y));
            if (_proRoomGUID != null)
            {
                _relationProDto.RoomDtoGuid = _proRoomGUID;
            }
        }

        // Undo turns the product back by the live angle, and redo applies the recorded angle
        // through fnRotateProduct.
        if (dataType == UndoOrRedoType.RotationFurniture)
        {
            if (status == UndoOrRedoStatus.UndoStatus)
            {
                UndoRotateProduct(proObj, curAngle);
            }
            else
            {
                ChangeProduct.Instance.fnRotateProduct(proObj, angle, false, false);
            }
        }

        // The flip read from the record at the start is applied in both directions.
        ChangeProduct.Instance.FurnitureMirrorImage(flipStatus, proObj, false,false);
    }

    /// <summary>
    /// Turns the 2D object back by angle degrees about z and stores the resulting local z in the
    /// live DTO. It then turns the 3D child by the same amount about y in the opposite sense.
    /// Example: a 2D z of 120 with angle 30 leaves the 2D object at 90.
    /// </summary>
    void UndoRotateProduct(GameObject proObj, double angle)
    {
        if (proObj == null)
        {
            return;
        }

        FurnitureInfo3D _fInfo3D = proObj.GetComponent<FurnitureInfo3D>();
        if (_fInfo3D == null)
        {
            return;
        }
        RoomProductDto _relationProDto = ShareMethods.GetProductDataByGUID(_fInfo3D.myProGUID);

        if (_relationProDto == null)
        {
            return;
        }

        proObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, proObj.transform.rotation.eulerAngles.z - (float)angle));
        _relationProDto.angle = proObj.transform.localEulerAngles.z;

        GameObject pro3DObj = ShareMethods.GetProduct3DGObj(_relationProDto.gUID);
        if (pro3DObj != null)
        {
            pro3DObj.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, pro3DObj.transform.GetChild(0).rotation.eulerAngles.y + (float)angle, 0));
        }
    }
    #endregion
    #region 删除家具
    void UndoOrRedoDeleteFurniture(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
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
    /// Revives every live DTO that has the recorded GUID. Each gets status 0, its 3D and 2D objects
    /// are shown, the category 3175 bedding link is restored and addProToUsed counts the product as
    /// used again.
    /// </summary>
    void UndoDeleteFurniture(RoomProductDto _proData)
    {
        for (int i = 0; i < ShareMethods.currentProgramData.RoomProductDtoList.Count; i++)
        {
            RoomProductDto _relationProDto = ShareMethods.currentProgramData.RoomProductDtoList[i];
            if (_relationProDto != null && _proData != null && _proData.gUID == _relationProDto.gUID)
            {
                _relationProDto.DeleteStatus = 0;
                GameObject proObj = ShareMethods.GetProduct3DGObj(_relationProDto.gUID);
                if (proObj != null)
                {
                    proObj.SetActive(true);
                }
                GameObject proObj2d = ShareMethods.GetProductGObj(_relationProDto.gUID);
                if (proObj2d != null)
                {
                    proObj2d.SetActive(true);
                }
                if (_proData.categoryID == 3175 && _proData.BeddingGUID != null && _proData.BeddingGUID.Length > 5)
                {
                    RoomProductDto _rDto = ShareMethods.GetProductDataByGUID(_proData.BeddingGUID);
                    if (_rDto != null)
                    {
                        _rDto.BeddingGUID = _proData.gUID;
                    }
                }
                ShareMethods.shareMethods.addProToUsed(_proData.productID);
            }
        }
    }

    /// <summary>
    /// Marks the product deleted and sends its 2D object through ChangeProduct.DeleteFurniture, the
    /// same call UndoAddFurniture uses.
    /// </summary>
    void RedoDeleteFurniture(RoomProductDto _proData)
    {
        for (int i = 0; i < ShareMethods.currentProgramData.RoomProductDtoList.Count; i++)
        {
            RoomProductDto _relationProDto = ShareMethods.currentProgramData.RoomProductDtoList[i];
            if (_proData.gUID == _relationProDto.gUID)
            {
                _relationProDto.DeleteStatus = 1;
                GameObject proObj = ShareMethods.GetProductGObj(_relationProDto.gUID);
                if (proObj != null)
                {
                    ChangeProduct.Instance.DeleteFurniture(proObj, false, false);
                }
            }
        }
    }
    #endregion
    #region

    void UndoOrRedoMoveWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }
    /// <summary>
    /// Shifts both endpoints of the named wall by moveDistance. No point moves if a moved endpoint
    /// would land within 20 units of the far end of any wall attached at that point. The walls met
    /// at the endpoints are collected for ReloadAllWall, and the doors and windows on the wall are
    /// repositioned. Example: moving by (0, 30) a begin point at (0, 0) whose neighbour ends at (0,
    /// 40) leaves a gap of 10, so nothing moves.
    /// </summary>
    public void MoveWall_Undo(GameObject curMoverWallGObj, Vector3 moveDistance, List<RoomDto> cRooms)
    {
        ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo begin");
        // The follow-the-mouse preview is removed first, even when the wall object turns out to be
        // null.
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();

        if (curMoverWallGObj == null)
        {
            return;
        }

        RoomWallDto curMoveWallDto = null;
        // The wall is looked up with the GameObject's name used as its GUID.
        curMoveWallDto = ShareMethods.GetWallDataByGUID_UndoAndRedo(curMoverWallGObj.name);

        List<RoomWallDto> ___addOrRemoveWalls = new List<RoomWallDto>();
        if (curMoveWallDto != null)
        {
            RoomPointDto oldBeginPoint = null;
            RoomPointDto oldEndPoint = null;

            ShareMethods.GetWallBeginAndEndPoint_UndoAndRedo(curMoveWallDto, out oldBeginPoint, out oldEndPoint);

            //变化的坐标点的位置之后，点在墙内的就移到外部，点在墙外的则移到新位置上
            bool isPointOut = true;
            // A moved endpoint at this distance or closer to a neighbouring wall's far end cancels
            // the move.
            float miDistance = 20f;

            if (oldBeginPoint != null)
            {
                float newX = (float)oldBeginPoint.x + moveDistance.x;
                float newY = (float)oldBeginPoint.y + moveDistance.y;
                List<RoomWallDto> beginPointWalls = null;
                List<RoomWallDto> endPointWalls = null;
                ShareMethods.GetWallsByPoint(oldBeginPoint, out beginPointWalls, out endPointWalls);
                ___addOrRemoveWalls.AddRange(beginPointWalls);
                ___addOrRemoveWalls.AddRange(endPointWalls);
                // For walls that start at this point the far end is EndPointGUID; for walls that
                // end here it is BeginPointGUID.
                foreach (RoomWallDto _wDto in beginPointWalls)
                {
                    RoomPointDto end1 = ShareMethods.GetPointDataByGUID(_wDto.EndPointGUID);
                    var distances = Vector2.Distance(new Vector2(newX, newY), new Vector2((float)end1.x, (float)end1.y));
                    if (Mathf.Abs(distances) <= miDistance)
                    {
                        isPointOut = false;
                        break;
                    }
                }
                if (isPointOut)
                {
                    foreach (RoomWallDto _wDto in endPointWalls)
                    {
                        RoomPointDto begin = ShareMethods.GetPointDataByGUID(_wDto.BeginPointGUID);
                        var distances = Vector2.Distance(new Vector2(newX, newY), new Vector2((float)begin.x, (float)begin.y));
                        if (Mathf.Abs(distances) <= miDistance)
                        {
                            isPointOut = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                // A missing begin point cancels the move.
                isPointOut = false;
            }
            if (oldEndPoint != null)
            {
                // The end point is tested only if the begin point passed, so its walls are
                // collected only in that case.
                if (isPointOut)
                {

                    float newX = (float)oldEndPoint.x + moveDistance.x;
                    float newY = (float)oldEndPoint.y + moveDistance.y;

                    List<RoomWallDto> beginPointWalls = null;
                    List<RoomWallDto> endPointWalls = null;
                    ShareMethods.GetWallsByPoint(oldEndPoint, out beginPointWalls, out endPointWalls);
                    ___addOrRemoveWalls.AddRange(beginPointWalls);
                    ___addOrRemoveWalls.AddRange(endPointWalls);
                    foreach (RoomWallDto _wDto in beginPointWalls)
                    {
                        RoomPointDto end1 = ShareMethods.GetPointDataByGUID(_wDto.EndPointGUID);
                        var distances = Vector2.Distance(new Vector2(newX, newY), new Vector2((float)end1.x, (float)end1.y));
                        if (Mathf.Abs(distances) <= miDistance)
                        {
                            isPointOut = false;
                            break;
                        }
                    }
                    if (isPointOut)
                    {
                        foreach (RoomWallDto _wDto in endPointWalls)
                        {
                            RoomPointDto begin = ShareMethods.GetPointDataByGUID(_wDto.BeginPointGUID);
                            var distances = Vector2.Distance(new Vector2(newX, newY), new Vector2((float)begin.x, (float)begin.y));
                            if (Mathf.Abs(distances) <= miDistance)
                            {
                                isPointOut = false;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                isPointOut = false;
            }
            // Both points move together or neither moves, and the point objects are placed at z
            // -15.
            if (isPointOut && oldBeginPoint != null && oldEndPoint != null)
            {

                GameObject startPointGObj = ShareMethods.GetPointGObj(oldBeginPoint);
                oldBeginPoint.x = oldBeginPoint.x + moveDistance.x;
                oldBeginPoint.y = oldBeginPoint.y + moveDistance.y;
                if (startPointGObj != null)
                {
                    startPointGObj.transform.localPosition = new Vector3((float)oldBeginPoint.x, (float)oldBeginPoint.y, -15f);
                }

                GameObject endPointGObj = ShareMethods.GetPointGObj(oldEndPoint);
                oldEndPoint.x = oldEndPoint.x + moveDistance.x;
                oldEndPoint.y = oldEndPoint.y + moveDistance.y;
                if (endPointGObj != null)
                {
                    endPointGObj.transform.localPosition = new Vector3((float)oldEndPoint.x, (float)oldEndPoint.y, -15f);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo RefreshDoorAndWinLocationTo2D");
            // Openings on the wall are repositioned even when the endpoints did not move.
            ShareMethods.RefreshDoorAndWinLocationTo2D(curMoveWallDto);

            ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo ReloadAllWall");
            DrawHouseImage.current.ReloadAllWall(true, true, ___addOrRemoveWalls);

            ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo end");
        }
    }
    /// <summary>
    /// Finds rooms that held the wall's begin point in live data but are missing from currentRooms.
    /// It removes the wall's two endpoints from the PointGUIDList of the last such room. Nothing
    /// changes when either room list is empty.
    /// </summary>
    void CheckWallOverlap_UndoAndRedo(GameObject curMoverWallGObj, List<RoomDto> currentRooms)
    {
        RoomWallDto curMoveWallDto = ShareMethods.GetWallDataByGUID_UndoAndRedo(curMoverWallGObj.name);
        RoomPointDto oldBeginPoint = null;
        RoomPointDto oldEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint_UndoAndRedo(curMoveWallDto, out oldBeginPoint, out oldEndPoint);
        List<string> curWallRelationallwalls = new List<string>();
        foreach (RoomDto _r in ShareMethods.currentProgramData.RoomList)
        {
            if (_r.WallGUIDList.Contains(curMoverWallGObj.name))
            {
                foreach (string _ww in _r.WallGUIDList)
                {
                    if (!curWallRelationallwalls.Contains(_ww))
                    {
                        curWallRelationallwalls.Add(_ww);
                    }
                }
            }
        }
        List<string> oldDataRelationRoom = new List<string>();
        for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
        {
            // Only live rooms (status 0) that contain the begin point count.
            if (oldBeginPoint != null && ShareMethods.currentProgramData.RoomList[i].DeleteStatus == 0 && ShareMethods.currentProgramData.RoomList[i].PointGUIDList.Contains(oldBeginPoint.gUID))
            {
                oldDataRelationRoom.Add(ShareMethods.currentProgramData.RoomList[i].gUID);
            }
        }
        List<string> currentRelationRoom = new List<string>();
        for (int i = 0; i < currentRooms.Count; i++)
        {
            currentRelationRoom.Add(currentRooms[i].gUID);
        }
        string needRelationRoom = string.Empty;
        if (currentRelationRoom != null && currentRelationRoom.Count > 0 && oldDataRelationRoom != null && oldDataRelationRoom.Count > 0)
        {
            // The assignment repeats for every unmatched room, so the last one found wins.
            foreach (string _ww in oldDataRelationRoom)
            {
                if (!currentRelationRoom.Contains(_ww))
                {
                    needRelationRoom = _ww;
                }
            }
        }
        if (needRelationRoom != string.Empty)
        {
            RoomDto _cRoom = ShareMethods.GetRoomDtoDataByGUID(needRelationRoom);
            if (_cRoom.PointGUIDList.Contains(oldBeginPoint.gUID))
            {
                _cRoom.PointGUIDList.Remove(oldBeginPoint.gUID);
            }
            if (_cRoom.PointGUIDList.Contains(oldEndPoint.gUID))
            {
                _cRoom.PointGUIDList.Remove(oldEndPoint.gUID);
            }
        }
    }
    void UndoOrRedoMovePoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
    }
    #endregion
    #region 墙属性处理
    /// <summary>
    /// Direction-free. The recorded thickness times 10 is passed to
    /// DrawRoomScript.ChangeWallThickness, and before that the record takes the live thickness of
    /// the matching live wall. Example: record 24 and live 12 pass 240 and leave 12 in the record.
    /// </summary>
    void UndoOrRedoWallThickness(My2DUndoAndRedoData _data)
    {
        float cThick = (float)_data.wallDto.thickness * 10f;

        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto _wallDto = ShareMethods.currentProgramData.WallList[i];
            if (_wallDto.DeleteStatus == 1)
            {
                continue;
            }
            if (_wallDto.gUID == _data.wallDto.gUID)
            {
                _data.wallDto.thickness = _wallDto.thickness;
                break;
            }
        }

        DrawRoomScript.drawRoomScript.ChangeWallThickness(cThick, false);
    }
    #endregion
    #region 删除墙
    void UndoOrRedoDeleteWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }

    /// <summary>
    /// Revives a wall and everything hung on it. The first matching wall gets status 0 and is
    /// shown. Its endpoints are revived, its 3D wall is shown, rooms are recomputed with
    /// CycleAllLine and the labels are reloaded. Then come products whose wallGUID contains the
    /// wall GUID, the TiJiaoXian and DingXian objects of sides a and b, and every YaoXian entry
    /// with its WallTex object.
    /// </summary>
    void UndoDeleteWall(RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeleteWall begin");
        RoomWallDto _relationWallDto = null;
        foreach (RoomWallDto _wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (_wallDto.gUID == _wall.gUID)
            {
                _wallDto.DeleteStatus = 0;
                GameObject wallObj = ShareMethods.GetWallGObj(_wallDto);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
                _relationWallDto = _wallDto;
                break;
            }
        }
        RoomPointDto _beginPoint = null;
        RoomPointDto _endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint_UndoAndRedo(_relationWallDto, out _beginPoint, out _endPoint);
        // Everything after the wall itself needs both endpoints; if either one is missing, only
        // the wall is revived.
        if (_beginPoint != null && _endPoint != null)
        {
            GameObject beginPointObj = ShareMethods.GetPointGObj(_beginPoint);
            if (beginPointObj != null)
            {
                beginPointObj.SetActive(true);
            }
            _beginPoint.DeleteStatus = 0;
            GameObject endPointObj = ShareMethods.GetPointGObj(_endPoint);
            if (endPointObj != null)
            {
                endPointObj.SetActive(true);
            }
            _endPoint.DeleteStatus = 0;
            Set3DWallActive(_relationWallDto.gUID, true);

            List<RoomDto> _rooms = null;
            DrawHouseImage.current.CycleAllLine(ShareMethods.currentProgramData.WallList, true, true, out _rooms);
            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

            //恢复挂在墙上的家具
            foreach (RoomProductDto _proDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // wallGUID is matched as a substring, and only the product's 3D object is shown.
                if (_proDto != null && _proDto.wallGUID != null && _proDto.wallGUID.Contains(_relationWallDto.gUID))
                {
                    _proDto.DeleteStatus = 0;
                    if (ShareMethods.GetProduct3DGObj(_proDto.gUID) != null)
                    {
                        GameObject pro3dObj = ShareMethods.GetProduct3DGObj(_proDto.gUID);
                        if (pro3dObj != null)
                        {
                            pro3dObj.SetActive(true);
                        }
                    }
                }
            }

            GameObject tiJiaoXianObj = null;
            GameObject dingXianObj = null;
            ShareMethods.GetWallTiJiaoXianAndDingXian(_relationWallDto.gUID, "a", out tiJiaoXianObj, out dingXianObj);
            if (tiJiaoXianObj != null)
            {
                tiJiaoXianObj.SetActive(true);
            }
            if (dingXianObj != null)
            {
                dingXianObj.SetActive(true);
            }
            ShareMethods.GetWallTiJiaoXianAndDingXian(_relationWallDto.gUID, "b", out tiJiaoXianObj, out dingXianObj);
            if (tiJiaoXianObj != null)
            {
                tiJiaoXianObj.SetActive(true);
            }
            if (dingXianObj != null)
            {
                dingXianObj.SetActive(true);
            }

            if (_relationWallDto.YaoXianList != null && _relationWallDto.YaoXianList.Count > 0)
            {
                foreach (YaoXianDto _yaoXian in _relationWallDto.YaoXianList)
                {
                    _yaoXian.DeleteStatus = 0;
                    GameObject yaoXianObj = ShareMethods.GetProduct3DGObj(_yaoXian.GUID);
                    GameObject wallTexObj = ShareMethods.GetProduct3DGObj(_yaoXian.WallTex.GUID);
                    if (yaoXianObj != null)
                    {
                        yaoXianObj.SetActive(true);
                    }
                    if (wallTexObj != null)
                    {
                        wallTexObj.SetActive(true);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeleteWall end");
    }

    void RedoDeleteWall(RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteWall !!!!!");
        // Redo of a wall deletion hands the wall object to DrawRoomScript.DeleteWall with
        // arguments false and true.
        DrawRoomScript.drawRoomScript.DeleteWall(ShareMethods.GetWallGObj(_wall), false, true);
    }
    #endregion
    #region 删除点
    void UndoOrRedoDeletePoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
    }

    /// <summary>
    /// Revives the recorded point and wall, then reconnects currentWallDto. If its begin GUID
    /// equals the recorded wall's end point, its begin becomes the revived point; otherwise its end
    /// does. Only the recorded wall is reloaded.
    /// </summary>
    void UndoDeletePoint(My2DUndoAndRedoData _data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeletePoint begin");
        RoomPointDto _relationPointDto = null;
        foreach (RoomPointDto _pointDto in ShareMethods.currentProgramData.PointList)
        {
            if (_pointDto.gUID == _data.pointDto.gUID)
            {
                _pointDto.DeleteStatus = 0;
                GameObject pointObj = ShareMethods.GetPointGObj(_pointDto);
                if (pointObj != null)
                {
                    pointObj.SetActive(true);
                }
                _relationPointDto = _pointDto;
                break;
            }
        }
        List<RoomWallDto> reloadWalls = new List<RoomWallDto>();
        foreach (RoomWallDto _wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (_wallDto.gUID == _data.wallDto.gUID)
            {
                _wallDto.DeleteStatus = 0;
                GameObject wallObj = ShareMethods.GetWallGObj(_wallDto);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
                reloadWalls.Add(_wallDto);
                break;
            }
        }
        RoomPointDto _startP = null;
        RoomPointDto _endP = null;
        ShareMethods.GetWallBeginAndEndPoint(_data.wallDto, out _startP, out _endP);
        if (_startP != null && _endP != null)
        {
            // Example: the recorded wall runs from P to Q and currentWallDto starts at Q, so its
            // BeginPointGUID becomes the revived point's GUID.
            if (_data.currentWallDto.BeginPointGUID == _endP.gUID)
            {
                _data.currentWallDto.BeginPointGUID = _relationPointDto.gUID;
            }
            else
            {
                _data.currentWallDto.EndPointGUID = _relationPointDto.gUID;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeletePoint ReloadAllWall");
        DrawHouseImage.current.ReloadAllWall(true, true, reloadWalls);
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeletePoint end");
    }

    void RedoDeletePoint(My2DUndoAndRedoData _data)
    {
        // Redo deletes the point again through DrawRoomScript.DeleteSinglePoint with false.
        DrawRoomScript.drawRoomScript.DeleteSinglePoint(ShareMethods.GetPointGObj(_data.pointDto), false);
    }
    #endregion
    #region 拆分墙
    void UndoOrRedoSplitWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }

    /// <summary>
    /// Undoes a split at _point. It resets point drawing and deletes every wall that starts or ends
    /// at the point with DeleteWall(false, false). It then marks the point deleted and hides it,
    /// revives the original wall through UndoDeleteWall and reloads all affected walls with a first
    /// argument of false.
    /// </summary>
    void UndoSplitWall(RoomWallDto _wall, RoomPointDto _point)
    {
        List<RoomWallDto> addOrDeleteWalls = new List<RoomWallDto>();

        DrawRoomScript.drawRoomScript.undoDrawPoint(null);

        ShareMethods.shareMethods.AddLogStrMessage("UndoSplitWall start!!!!!");

        List<RoomWallDto> beginPointWalls;
        List<RoomWallDto> endPointWalls;
        ShareMethods.GetWallsByPoint(_point, out beginPointWalls, out endPointWalls);

        foreach (RoomWallDto _wallItem in beginPointWalls)
        {
            GameObject _wallObj = ShareMethods.GetWallGObj(_wallItem);
            DrawRoomScript.drawRoomScript.DeleteWall(_wallObj, false,false);
            addOrDeleteWalls.Add(_wallItem);
        }

        ShareMethods.shareMethods.AddLogStrMessage("UndoSplitWall !!!!!");

        foreach (RoomWallDto _wallItem in endPointWalls)
        {
            GameObject _wallObj = ShareMethods.GetWallGObj(_wallItem);
            DrawRoomScript.drawRoomScript.DeleteWall(_wallObj, false, false);
            addOrDeleteWalls.Add(_wallItem);
        }
        if (_point != null)
        {
            foreach (RoomPointDto _dtoInList in ShareMethods.currentProgramData.PointList)
            {
                if (_dtoInList.gUID == _point.gUID)
                {
                    _dtoInList.DeleteStatus = 1;
                }
            }
            GameObject _pointObj = ShareMethods.GetPointGObj(_point);
            if (_pointObj != null)
            {
                _pointObj.SetActive(false);
            }
        }
        foreach (RoomWallDto _wallDtoInList in ShareMethods.currentProgramData.WallList)
        {
            if (_wallDtoInList.gUID == _wall.gUID)
            {
                addOrDeleteWalls.Add(_wallDtoInList);
                break;
            }
        }

        // UndoDeleteWall runs CycleAllLine again, so the rooms are recomputed with the original
        // wall back.
        UndoDeleteWall(_wall);
        DrawHouseImage.current.ReloadAllWall(false, true, addOrDeleteWalls);

        ShareMethods.shareMethods.AddLogStrMessage("UndoSplitWall end!!!!!");
    }

    /// <summary>
    /// Re-applies a split. It revives the split point and hides the original wall in 2D and 3D.
    /// Then each deleted wall that touches the point and whose other endpoint is live is revived,
    /// with its 2D and 3D objects shown.
    /// </summary>
    void RedoSplitWall(RoomWallDto _wall, RoomPointDto _point, My2DUndoAndRedoData _data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall begin");

        List<RoomWallDto> addOrDeleteWalls = new List<RoomWallDto>();
        addOrDeleteWalls.Add(_wall);
        foreach (RoomPointDto _dto in ShareMethods.currentProgramData.PointList)
        {
            if (_dto.gUID == _point.gUID)
            {
                _dto.DeleteStatus = 0;
            }
        }
        GameObject _oPointObj = ShareMethods.GetPointGObj(_point);
        if (_oPointObj != null)
        {
            _oPointObj.SetActive(true);
        }

        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall WallList");
        foreach (RoomWallDto _oWallItem in ShareMethods.currentProgramData.WallList)
        {
            if (_oWallItem.gUID == _wall.gUID)
            {
                _oWallItem.DeleteStatus = 1;

                GameObject _oWallObj = ShareMethods.GetWallGObj(_oWallItem);
                if (_oWallObj != null)
                {
                    _oWallObj.SetActive(false);
                }

                foreach (GameObject _wallObj in CHouse3D.all3DWallParent)
                {
                    if (_wallObj.name.Contains(_oWallItem.gUID))
                    {
                        _wallObj.SetActive(false);
                        break;
                    }
                }

                break;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall _delWall");
        List<RoomWallDto> _delBeginWall = new List<RoomWallDto>();
        List<RoomWallDto> _delEndWall = new List<RoomWallDto>();
        foreach (RoomWallDto _wallItem in ShareMethods.currentProgramData.WallList)
        {
            // Only deleted walls are candidates, and a wall comes back only if its opposite
            // endpoint has status 0.
            if (_wallItem.DeleteStatus == 1)
            {
                if (_wallItem.BeginPointGUID == _point.gUID)
                {
                    _delBeginWall.Add(_wallItem);
                }
                else if (_wallItem.EndPointGUID == _point.gUID)
                {
                    _delEndWall.Add(_wallItem);
                }
            }
        }
        addOrDeleteWalls.AddRange(_delBeginWall);
        addOrDeleteWalls.AddRange(_delEndWall);
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall _beginWallList");
        foreach (RoomWallDto _wallItem in _delBeginWall)
        {
            RoomPointDto _pointDto = ShareMethods.GetPointDataByGUID(_wallItem.EndPointGUID);
            if (_pointDto.DeleteStatus == 0)
            {
                _wallItem.DeleteStatus = 0;

                GameObject _wallObj = ShareMethods.GetWallGObj(_wallItem);
                if (_wallObj != null)
                {
                    _wallObj.SetActive(true);
                }

                foreach (GameObject _wallObj2 in CHouse3D.all3DWallParent)
                {
                    if (_wallObj2.name.Contains(_wallItem.gUID))
                    {
                        _wallObj2.SetActive(true);
                        break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall _endWallList");
        foreach (RoomWallDto _wallItem in _delEndWall)
        {
            RoomPointDto _pointDto = ShareMethods.GetPointDataByGUID(_wallItem.BeginPointGUID);
            if (_pointDto.DeleteStatus == 0)
            {
                _wallItem.DeleteStatus = 0;

                GameObject _wallObj = ShareMethods.GetWallGObj(_wallItem);
                if (_wallObj != null)
                {
                    _wallObj.SetActive(true);
                }

                foreach (GameObject _wallObj2 in CHouse3D.all3DWallParent)
                {
                    if (_wallObj2.name.Contains(_wallItem.gUID))
                    {
                        _wallObj2.SetActive(true);
                        break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall ReloadAllWall");
        DrawHouseImage.current.ReloadAllWall(true, true, addOrDeleteWalls);

        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall end");
    }
    #endregion
    #region 门窗
    /// <summary>
    /// Mirroring is a toggle. The live flip is kept, the recorded flip is applied through the
    /// dialog, and the kept flip is stored into the record, so the next replay flips it back.
    /// </summary>
    private void UndoOrRedoSMirrorDoorWin(My2DUndoAndRedoData _data)
    {
        RoomWallDto _wDto = null;
        RoomWallDoorDto doorDataDto = null;
        RoomWallWindowDto winDataDto = null;
        string curFlip = string.Empty;
        if (_data.doorDto != null)
        {
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _wDto, out doorDataDto);
            if (doorDataDto != null)
            {
                curFlip = doorDataDto.FlipStatus;
                cChangeDoorWin.mirror_DoorAndWindow(_data.doorDto.FlipStatus, _data.doorDto.gUID, true, true);
                _data.doorDto.FlipStatus = curFlip;//这里面有coordinate的改变，所以要单独处理
            }
        }
        else if (_data.winDto != null)
        {
            ShareMethods.GetWindowInWall(_data.winDto.gUID,out _wDto, out winDataDto);
            if (winDataDto != null)
            {
                curFlip = winDataDto.FlipStatus;
                cChangeDoorWin.mirror_DoorAndWindow(_data.winDto.FlipStatus, _data.winDto.gUID, true, true);
                _data.winDto.FlipStatus = curFlip;
            }
        }
    }
    void UndoOrRedoDeleteDoorWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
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
    /// Revives the first non-null recorded opening. Its live DTO gets status 0, and the 2D objects
    /// named by its GUID and by its GUID plus _3D are shown; for a hole the second object is its 3D
    /// object by GUID. The product is counted as used again, and the host wall mesh is rebuilt.
    /// </summary>
    void UndoDeleteDoorOrWin(RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto)
    {
        RoomWallDto _wDto = null;
        if (_doorDto != null)
        {
            RoomWallDoorDto _dtoD;
            ShareMethods.GetDoorInWall(_doorDto.gUID,out _wDto, out _dtoD);
            _dtoD.DeleteStatus = 0;
            GameObject g2d = ShareMethods.GetWinAndDoor2DGObj(_doorDto.gUID);
            if (g2d != null)
            {
                g2d.SetActive(true);
            }
            GameObject g2d2 = ShareMethods.GetWinAndDoor2DGObj(_doorDto.gUID + "_3D");
            if (g2d2 != null)
            {
                g2d2.SetActive(true);
            }
            ShareMethods.shareMethods.addProToUsed(_dtoD.doorProductID);
        }
        else if (_winDto != null)
        {
            RoomWallWindowDto _dtoD;
            ShareMethods.GetWindowInWall(_winDto.gUID, out _wDto, out _dtoD);
            _dtoD.DeleteStatus = 0;
            GameObject g2d = ShareMethods.GetWinAndDoor2DGObj(_winDto.gUID);
            if (g2d != null)
            {
                g2d.SetActive(true);
            }
            GameObject g2d2 = ShareMethods.GetWinAndDoor2DGObj(_winDto.gUID + "_3D");
            if (g2d2 != null)
            {
                g2d2.SetActive(true);
            }
            ShareMethods.shareMethods.addProToUsed(_winDto.doorProductID);
        }
        else if (_holeDto != null)
        {
            RoomWallHoleDto _dtoD;
            ShareMethods.GetHoleInWall(_holeDto.gUID, out _wDto, out _dtoD);
            _dtoD.DeleteStatus = 0;
            GameObject g2d = ShareMethods.GetWinAndDoor2DGObj(_holeDto.gUID);
            if (g2d != null)
            {
                g2d.SetActive(true);
            }
            GameObject g2d2 = ShareMethods.GetWinAndDoor3DGObj(_holeDto.gUID);
            if (g2d2 != null)
            {
                g2d2.SetActive(true);
            }
            ShareMethods.shareMethods.addProToUsed(_holeDto.doorProductID);
        }
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wDto);
    }

    /// <summary>
    /// Deletes the opening again by passing the name of its 3D object, found by GUID plus _3D, to
    /// delete_DoorAndWindow. If that object is missing, nothing happens.
    /// </summary>
    void RedoDeleteDoorOrWin(RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto)
    {
        GameObject winAndDoor3DGObj = null;
        if (_doorDto != null)
        {
            winAndDoor3DGObj = ShareMethods.GetWinAndDoor3DGObj(_doorDto.gUID + "_3D");
        }
        else if (_winDto != null)
        {
            winAndDoor3DGObj = ShareMethods.GetWinAndDoor3DGObj(_winDto.gUID + "_3D");
        }
        else if (_holeDto != null)
        {
            winAndDoor3DGObj = ShareMethods.GetWinAndDoor3DGObj(_holeDto.gUID + "_3D");
        }

        if (winAndDoor3DGObj != null)
        {
            cChangeDoorWin.delete_DoorAndWindow(winAndDoor3DGObj.name, false);
        }
    }

    /// <summary>
    /// Direction-free swap of realSize and marginFloor between the record and the live opening,
    /// followed by a rescale of its 3D object and a redraw of its 2D top image. Sizes are x_y_z
    /// strings. The 3D x scale is real x over original x, the y scale is real z over original z,
    /// and the z scale is kept. Example: real 900_240_2100 against original 800_240_2000 gives a
    /// scale of (1.125, 1.05).
    /// </summary>
    void UndoOrRedoChangeSizeWinAndDoorHole(My2DUndoAndRedoData _data)
    {
        RoomWallDto _wDto = null;
        GameObject winAndDoor3DGObj = null;
        GameObject winAndDoor2DGObj = null;
        RoomWallDoorDto doorDataDto = null;
        RoomWallWindowDto winDataDto = null;
        RoomWallHoleDto holeDataDto = null;
        if (_data.doorDto != null)
        {
            RoomWallDoorDto _dtoD = null;
            ShareMethods.GetDoorInWall(_data.doorDto.gUID,out _wDto, out _dtoD);
            if (_dtoD != null)
            {
                string cRealSize = _data.doorDto.realSize;
                double cMarginFloor = _data.doorDto.marginFloor;
                _data.doorDto.realSize = _dtoD.realSize;
                _data.doorDto.marginFloor = _dtoD.marginFloor;


                _dtoD.realSize = cRealSize;
                _dtoD.marginFloor = cMarginFloor;
                doorDataDto = _dtoD;
                winAndDoor3DGObj = ShareMethods.GetProduct3DGObj(_dtoD.gUID + "_3D");
                if (winAndDoor3DGObj != null)
                {
                    string[] originalSize = _dtoD.originalSize.Split(new char[] { '_' });
                    Vector3 originalVect = new Vector3(float.Parse(originalSize[0]), float.Parse(originalSize[1]), float.Parse(originalSize[2]));

                    string[] realSize = _dtoD.realSize.Split(new char[] { '_' });
                    Vector3 nowVect = new Vector3(float.Parse(realSize[0]), float.Parse(realSize[1]), float.Parse(realSize[2]));

                    // Each scaled axis is multiplied by -1 when the matching flag's real size
                    // value is negative; the second flag reads real y.
                    int xflag = nowVect.x < 0f ? -1 : 1;
                    int zflag = nowVect.y < 0f ? -1 : 1;

                    if (winAndDoor3DGObj != null)
                    {
                        Vector3 t_vect = winAndDoor3DGObj.transform.localScale;

                        winAndDoor3DGObj.transform.localScale = new Vector3(nowVect[0] / originalVect[0] * xflag, nowVect[2] / originalVect[2] * zflag, t_vect.z);//产品大小
                        // The height follows the new marginFloor divided by exceptNum, while x and
                        // z stay where they are.
                        winAndDoor3DGObj.transform.localPosition = new Vector3(winAndDoor3DGObj.transform.localPosition.x, (float)_dtoD.marginFloor / ShareMethods.exceptNum, winAndDoor3DGObj.transform.localPosition.z);//挂墙高度
                    }

                    GameObject tem = ShareMethods.GetWinAndDoor2DGObj(_dtoD.gUID);
                    winAndDoor2DGObj = tem;
                    Products pDto = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);
                    //设置家具外框的大小
                    if (tem != null)
                    {
                        // The 2D top image is redrawn from the product category and the integer
                        // parts of real x and real y.
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage(tem, pDto.CategoryID, (int)float.Parse(realSize[0]), (int)float.Parse(realSize[1]));
                    }
                }
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallWindowDto _dtoD = null;
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _wDto, out _dtoD);
            if (_dtoD != null)
            {
                string cRealSize = _data.winDto.realSize;
                double cMarginFloor = _data.winDto.marginFloor;
                _data.winDto.realSize = _dtoD.realSize;
                _data.winDto.marginFloor = _dtoD.marginFloor;


                _dtoD.realSize = cRealSize;
                _dtoD.marginFloor = cMarginFloor;
                winDataDto = _dtoD;
                winAndDoor3DGObj = ShareMethods.GetProduct3DGObj(_dtoD.gUID + "_3D");
                if (winAndDoor3DGObj != null)
                {
                    string[] originalSize = _dtoD.originalSize.Split(new char[] { '_' });
                    Vector3 originalVect = new Vector3(float.Parse(originalSize[0]), float.Parse(originalSize[1]), float.Parse(originalSize[2]));

                    string[] realSize = _dtoD.realSize.Split(new char[] { '_' });
                    Vector3 nowVect = new Vector3(float.Parse(realSize[0]), float.Parse(realSize[1]), float.Parse(realSize[2]));

                    int xflag = nowVect.x < 0f ? -1 : 1;
                    int zflag = nowVect.y < 0f ? -1 : 1;

                    if (winAndDoor3DGObj != null)
                    {
                        Vector3 t_vect = winAndDoor3DGObj.transform.localScale;

                        winAndDoor3DGObj.transform.localScale = new Vector3(nowVect[0] / originalVect[0] * xflag, nowVect[2] / originalVect[2] * zflag, t_vect.z);//产品大小
                        winAndDoor3DGObj.transform.localPosition = new Vector3(winAndDoor3DGObj.transform.localPosition.x, (float)_dtoD.marginFloor / ShareMethods.exceptNum, winAndDoor3DGObj.transform.localPosition.z);//挂墙高度
                    }

                    GameObject tem = ShareMethods.GetWinAndDoor2DGObj(_dtoD.gUID);
                    winAndDoor2DGObj = tem;
                    Products pDto = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);
                    //设置家具外框的大小
                    if (tem != null)
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage(tem, pDto.CategoryID, (int)float.Parse(realSize[0]), (int)float.Parse(realSize[1]));
                    }
                }
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallHoleDto _dtoD = null;
            ShareMethods.GetHoleInWall(_data.holeDto.gUID,out _wDto, out _dtoD);
            if (_dtoD != null)
            {
                string cRealSize = _data.holeDto.realSize;
                double cMarginFloor = _data.holeDto.marginFloor;
                _data.holeDto.realSize = _dtoD.realSize;
                _data.holeDto.marginFloor = _dtoD.marginFloor;


                _dtoD.realSize = cRealSize;
                _dtoD.marginFloor = cMarginFloor;
                holeDataDto = _dtoD;
                winAndDoor3DGObj = ShareMethods.GetProduct3DGObj(_dtoD.gUID + "_3D");
                if (winAndDoor3DGObj != null)
                {
                    string[] originalSize = _dtoD.originalSize.Split(new char[] { '_' });
                    Vector3 originalVect = new Vector3(float.Parse(originalSize[0]), float.Parse(originalSize[1]), float.Parse(originalSize[2]));

                    string[] realSize = _dtoD.realSize.Split(new char[] { '_' });
                    Vector3 nowVect = new Vector3(float.Parse(realSize[0]), float.Parse(realSize[1]), float.Parse(realSize[2]));

                    int xflag = nowVect.x < 0f ? -1 : 1;
                    int zflag = nowVect.y < 0f ? -1 : 1;

                    if (winAndDoor3DGObj != null)
                    {
                        Vector3 t_vect = winAndDoor3DGObj.transform.localScale;

                        winAndDoor3DGObj.transform.localScale = new Vector3(nowVect[0] / originalVect[0] * xflag, nowVect[2] / originalVect[2] * zflag, t_vect.z);//产品大小
                        winAndDoor3DGObj.transform.localPosition = new Vector3(winAndDoor3DGObj.transform.localPosition.x, (float)_dtoD.marginFloor / ShareMethods.exceptNum, winAndDoor3DGObj.transform.localPosition.z);//挂墙高度
                    }

                    GameObject tem = ShareMethods.GetWinAndDoor2DGObj(_dtoD.gUID);
                    winAndDoor2DGObj = tem;
                    Products pDto = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);
                    //设置家具外框的大小
                    if (tem != null)
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage(tem, pDto.CategoryID, (int)float.Parse(realSize[0]), (int)float.Parse(realSize[1]));
                    }
                }
            }
        }
        // The wall mesh is rebuilt after any branch, using whatever _wDto the lookup returned.
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wDto);
    }
    #endregion
    #region 组合相关

    #region 加入组合
    /// <summary>
    /// Undo dissolves the group. It clears the highlight colour, hides the delete button and
    /// deletes the group. Each 2D child then moves to houseAnchor and its 3D counterpart to
    /// furniturePanel, with coordinates rewritten in the new parent's space. Redo revives the
    /// recorded group, re-nests its subgroups and products under the 2D node and rewrites their
    /// coordinates.
    /// </summary>
    public void UndoOrRedoAddGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data == null)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
                DrawLineTo2D.current.currentDrawLine2DProductObj = null;
            }
            if (GlobalObject.groupDeleteBtn.activeSelf)
            {
                GlobalObject.groupDeleteBtn.SetActive(false);
            }

            HouseGroupProduct curGroup = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);

            ShareMethods.shareMethods.deleteGroup(curGroup);

            if (curGroup != null)
            {
                GameObject g2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(curGroup.GUID);
                if (g2dobj != null)
                {
                    // Children are visited from the last index down, because reparenting removes
                    // each one from this transform.
                    for (int i = g2dobj.transform.childCount - 1; i >= 0; i--)
                    {
                        GameObject childObj = g2dobj.transform.GetChild(i).gameObject;
                        if (childObj != null)
                        {
                            childObj.transform.parent = GlobalObject.houseAnchor.transform;
                            RoomProductDto childPro = ShareMethods.GetProductDataByGUID(childObj.name);
                            if (childPro != null)
                            {
                                // The coordinate is written as x_y_0 in houseAnchor's local space,
                                // after the reparenting.
                                childPro.coordinate = childObj.transform.localPosition.x + "_" + childObj.transform.localPosition.y + "_0";
                                if (ShareMethods.GetProduct3DGObj(childPro.gUID) != null)
                                {
                                    GameObject childPro3DObj = ShareMethods.GetProduct3DGObj(childPro.gUID);
                                    if (childPro3DObj != null)
                                    {
                                        childPro3DObj.transform.parent = GlobalObject.furniturePanel.transform;
                                    }
                                }
                            }
                            else
                            {
                                // A child that is not a product is treated as a nested group,
                                // looked up by its object name.
                                if (ShareMethods.shareMethods.GetHouseGroupProductByGUID(childObj.name) != null)
                                {
                                    HouseGroupProduct childGroup = ShareMethods.shareMethods.GetHouseGroupProductByGUID(childObj.name);
                                    childGroup.coordinate = childObj.transform.localPosition.x + "_" + childObj.transform.localPosition.y + "_0";
                                    if (ShareMethods.shareMethods.getGroupNodeObjIn3D(childGroup.GUID) != null)
                                    {
                                        GameObject childGroup3DObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(childGroup.GUID);

                                        if (childGroup3DObj != null)
                                        {
                                            childGroup3DObj.transform.parent = GlobalObject.furniturePanel.transform;
                                        }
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
            // The subgroups are read from the recorded group before the live group is revived.
            List<HouseGroupProduct> data = ShareMethods.shareMethods.GetGroupSubGroups(_data.houseGroupPro);
            HouseGroupProduct curGroup = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
            if (curGroup != null)
            {
                curGroup.DeleteStatus = 0;
                GameObject g2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(curGroup.GUID);
                if (g2dobj != null)
                {

                    if (!g2dobj.activeSelf)
                    {
                        g2dobj.SetActive(true);
                    }
                    if (data != null && data.Count > 0)
                    {
                        foreach (HouseGroupProduct _item in data)
                        {

                            // Each subgroup's keys and level are rewritten under this group's GUID
                            // before its node is reparented.
                            ShareMethods.shareMethods.ChangeGroupAllSubKeyAndLevel(_item, curGroup.GUID);
                            GameObject childGroup2d = ShareMethods.shareMethods.getGroupNodeObjIn2D(_item.GUID);
                            if (childGroup2d != null)
                            {
                                childGroup2d.transform.parent = g2dobj.transform;
                                _item.coordinate = childGroup2d.transform.localPosition.x + "_" + childGroup2d.transform.localPosition.y + "_0";
                            }
                        }
                    }
                    // Products is a comma-separated list of product GUIDs. Only products that have
                    // a 2D object are reparented, and the list is written back to the live group
                    // unchanged.
                    if (_data.houseGroupPro.Products != null && _data.houseGroupPro.Products != string.Empty)
                    {
                        string[] subIDs = _data.houseGroupPro.Products.Split(new char[] { ',' });
                        for (int i = 0; i < subIDs.Length; i++)
                        {
                            GameObject subObj = ShareMethods.GetProductGObj(subIDs[i]);
                            if (subObj != null)
                            {
                                subObj.transform.parent = g2dobj.transform;

                                RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(subIDs[i]);
                                if (_proDto != null)
                                {
                                    _proDto.coordinate = subObj.transform.localPosition.x + "_" + subObj.transform.localPosition.y + "_0";
                                }
                            }
                        }
                        curGroup.Products = string.Join(",", subIDs);
                    }
                }
            }
        }
    }
    #endregion
    #region 移动
    /// <summary>
    /// Direction-free. The group's 2D node moves to the recorded coordinate at z -6, and the record
    /// takes the live coordinate. The live group gets the new x_y_0, and the 3D node moves to the
    /// same point divided by exceptNum, at height 0.
    /// </summary>
    public void UndoOrRedoMoveGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
        {
            DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
            DrawLineTo2D.current.currentDrawLine2DProductObj = null;
        }
        if (_data.houseGroupPro != null)
        {
            string[] coor = _data.houseGroupPro.coordinate.Split(new char[] { '_' });
            GameObject g2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(_data.houseGroupPro.GUID);
            if (g2dobj != null)
            {
                g2dobj.transform.localPosition = new Vector3(float.Parse(coor[0]), float.Parse(coor[1]), -6f);
                HouseGroupProduct curGroup = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
                _data.houseGroupPro.coordinate = curGroup.coordinate;
                curGroup.coordinate = g2dobj.transform.localPosition.x + "_" + g2dobj.transform.localPosition.y + "_0";
                if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_data.houseGroupPro.GUID) != null)
                {
                    GameObject g3dobj = ShareMethods.shareMethods.getGroupNodeObjIn3D(_data.houseGroupPro.GUID);
                    g3dobj.transform.localPosition = new Vector3(float.Parse(coor[0]) / ShareMethods.exceptNum, 0, float.Parse(coor[1]) / ShareMethods.exceptNum);
                }
            }
        }
    }
    #endregion
    #region 镜像
    public void UndoOrRedoMirrorGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Direction-free: the recorded flip is applied through MirrorOverturn, and then the record
        // and the live group trade FlipStatus.
        GameObject g2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(_data.houseGroupPro.GUID);
        string cfliastatus = _data.houseGroupPro.FlipStatus;
        ChangeProduct.Instance.MirrorOverturn(cfliastatus, g2dobj, ShareMethods.is3D, true);
        HouseGroupProduct curGroup = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        _data.houseGroupPro.FlipStatus = curGroup.FlipStatus;
        curGroup.FlipStatus = cfliastatus;
    }
    #endregion
    #region 删除组合
    public void UndoOrRedoDeleteGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Undo revives the group and every product from GetGroupAllSubProduct, shows their 2D and
        // 3D objects and counts the products as used. Redo marks and hides them all. If the group
        // data or its 2D node is missing, the call ends without change.
        HouseGroupProduct _gDto = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        if (_gDto == null)
        {
            return;
        }
        GameObject g2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(_gDto.GUID);
        if (g2dobj == null)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            _gDto.DeleteStatus = 0;
            g2dobj.SetActive(true);
            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_gDto.GUID) != null)
            {
                GameObject g3dobj = ShareMethods.shareMethods.getGroupNodeObjIn3D(_gDto.GUID);
                if (g3dobj != null)
                {
                    g3dobj.SetActive(true);
                }
                // setCurrentXNTNull is called only when the group has a 3D node.
                DrawWallSizeInfo.current.setCurrentXNTNull();
            }
            List<string> subIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(_gDto);
            for (int i = 0; i < subIDs.Count; i++)
            {
                RoomProductDto _pDto = ShareMethods.GetProductDataByGUID(subIDs[i]);
                if (_pDto == null)
                {
                    continue;
                }
                GameObject _pObj = ShareMethods.GetProductGObj(subIDs[i]);
                GameObject _pObj3d = ShareMethods.GetProduct3DGObj(subIDs[i]);
                _pDto.DeleteStatus = 0;
                if (_pObj != null)
                {
                    _pObj.SetActive(true);
                }
                if (_pObj3d != null)
                {
                    _pObj3d.SetActive(true);
                }
                ShareMethods.shareMethods.addProToUsed(_pDto.productID);
            }
        }
        else
        {
            _gDto.DeleteStatus = 1;
            g2dobj.SetActive(false);

            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_gDto.GUID) != null)
            {
                GameObject g3dobj = ShareMethods.shareMethods.getGroupNodeObjIn3D(_gDto.GUID);
                DrawWallSizeInfo.current.setCurrentXNTNull();
                if (g3dobj != null)
                {
                    g3dobj.SetActive(false);
                }
            }
            List<string> subIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(_gDto);
            for (int i = 0; i < subIDs.Count; i++)
            {
                RoomProductDto _pDto = ShareMethods.GetProductDataByGUID(subIDs[i]);
                if (_pDto == null)
                {
                    continue;
                }
                GameObject _pObj = ShareMethods.GetProductGObj(subIDs[i]);
                GameObject _pObj3d = ShareMethods.GetProduct3DGObj(subIDs[i]);
                _pDto.DeleteStatus = 1;

                if (_pObj != null)
                {
                    _pObj.SetActive(false);
                }
                if (_pObj3d != null)
                {
                    _pObj3d.SetActive(false);
                }
            }
        }

    }
    #endregion
    #region 复制
    public void UndoOrRedoCopyGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Inverse of the delete handler: undo marks the copied group and its products deleted and
        // hides them, and redo revives and shows them. Neither branch changes the used-product
        // count.
        HouseGroupProduct _gDto = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        if (_gDto == null)
        {
            return;
        }
        GameObject g2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(_gDto.GUID);
        if (g2dobj == null)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            _gDto.DeleteStatus = 1;
            g2dobj.SetActive(false);

            List<string> subIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(_gDto);
            for (int i = 0; i < subIDs.Count; i++)
            {
                RoomProductDto _pDto = ShareMethods.GetProductDataByGUID(subIDs[i]);
                if (_pDto == null)
                {
                    continue;
                }
                GameObject _pObj = ShareMethods.GetProductGObj(subIDs[i]);
                GameObject _pObj3d = ShareMethods.GetProduct3DGObj(subIDs[i]);
                _pDto.DeleteStatus = 1;
                if (_pObj != null)
                {
                    _pObj.SetActive(false);
                }
                if (_pObj3d != null)
                {
                    _pObj3d.SetActive(false);
                }
            }
        }
        else
        {
            _gDto.DeleteStatus = 0;
            g2dobj.SetActive(true);
            List<string> subIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(_gDto);
            for (int i = 0; i < subIDs.Count; i++)
            {
                RoomProductDto _pDto = ShareMethods.GetProductDataByGUID(subIDs[i]);
                if (_pDto == null)
                {
                    continue;
                }
                GameObject _pObj = ShareMethods.GetProductGObj(subIDs[i]);
                GameObject _pObj3d = ShareMethods.GetProduct3DGObj(subIDs[i]);
                _pDto.DeleteStatus = 0;
                //这种情况下_pObj3d为null; 后面的活动只是修改数据
                if (_pObj != null)
                {
                    _pObj.SetActive(true);
                }
                if (_pObj3d != null)
                {
                    _pObj3d.SetActive(true);
                }
            }
        }

    }
    #endregion
    #region 旋转
    public void UndoOrRedoRotateGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Direction-free. The recorded angel goes onto the 2D node and the record takes the live
        // angel. The live group then stores the 2D node's resulting local z, and the 3D node gets
        // the negated value about y. Example: recorded 90 and live 0 put the 2D node at 90, leave
        // 0 in the record and set the 3D node to -90.
        HouseGroupProduct curGroup = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        GameObject g2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(curGroup.GUID);
        GameObject g3dobj = ShareMethods.shareMethods.getGroupNodeObjIn3D(curGroup.GUID);
        g2dobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)_data.houseGroupPro.angel));
        _data.houseGroupPro.angel = curGroup.angel;
        curGroup.angel = g2dobj.transform.localEulerAngles.z;
        if (g3dobj != null)
        {
            g3dobj.transform.localEulerAngles = new Vector3(0, -(float)curGroup.angel, 0);
        }
    }
    #endregion
    #region 拆分
    public void UndoOrRedoSplitGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Undo rebuilds the split group: it revives the group, shows its 2D node, and nests its
        // products and the recorded child groups under its 2D and 3D nodes. Each child's key gets
        // an underscore plus the parent GUID in front, and its Level rises by one. Redo deletes
        // the group again and lifts its children to houseAnchor and furniturePanel.
        if (_data.houseGroupPro == null)
        {
            return;
        }
        HouseGroupProduct curGroup = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        if (curGroup == null)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            GameObject g2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(_data.houseGroupPro.GUID);
            if (g2dobj != null)
            {
                g2dobj.SetActive(true);
                GameObject g3dobj = ShareMethods.shareMethods.getGroupNodeObjIn3D(_data.houseGroupPro.GUID);
                curGroup.DeleteStatus = 0;
                List<string> subPros = ShareMethods.shareMethods.GetGroupAllSubProduct(curGroup);
                if (subPros != null && subPros.Count > 0)
                {
                    for (int i = 0; i < subPros.Count; i++)
                    {
                        RoomProductDto _pDto = ShareMethods.GetProductDataByGUID(subPros[i]);
                        if (_pDto == null)
                        {
                            continue;
                        }
                        GameObject subProGObj = ShareMethods.GetProductGObj(subPros[i]);
                        GameObject subPro3DGObj = ShareMethods.GetProduct3DGObj(subPros[i]);
                        if (subProGObj != null && _pDto != null)
                        {
                            subProGObj.transform.parent = g2dobj.transform;
                            _pDto.coordinate = subProGObj.transform.localPosition.x + "_" + subProGObj.transform.localPosition.y + "_0";
                        }
                        if (subPro3DGObj != null && g3dobj != null)
                        {
                            subPro3DGObj.transform.parent = g3dobj.transform;
                        }
                    }
                }
                List<HouseGroupProduct> childGroup = _data.houseGroupProList;
                if (childGroup != null && childGroup.Count > 0)
                {
                    for (int i = 0; i < childGroup.Count; i++)
                    {
                        GameObject childGroupg2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(childGroup[i].GUID);
                        GameObject childGroupg3dobj = ShareMethods.shareMethods.getGroupNodeObjIn3D(childGroup[i].GUID);
                        HouseGroupProduct _gDto = ShareMethods.shareMethods.GetHouseGroupProductByGUID(childGroup[i].GUID);
                        if (_gDto != null)
                        {
                            _gDto.ParentGUID = _data.houseGroupPro.GUID;
                            // Example: a child with key _B at Level 1 under parent A becomes _A_B
                            // at Level 2.
                            _gDto.key = "_" + _data.houseGroupPro.GUID + _gDto.key;
                            _gDto.Level = _gDto.Level + 1;
                        }
                        if (childGroupg2dobj != null && _gDto != null)
                        {
                            childGroupg2dobj.transform.parent = g2dobj.transform;
                            _gDto.coordinate = childGroupg2dobj.transform.localPosition.x + "_" + childGroupg2dobj.transform.localPosition.y + "_0";
                        }
                        if (childGroupg3dobj != null && g3dobj != null)
                        {
                            childGroupg3dobj.transform.parent = g3dobj.transform;
                        }
                    }
                }
            }
        }
        else
        {
            // deleteGroup runs before the children are lifted, and the 2D node is still looked up
            // afterwards.
            ShareMethods.shareMethods.deleteGroup(curGroup);
            GameObject _gDto = ShareMethods.shareMethods.getGroupNodeObjIn2D(curGroup.GUID);
            if (_gDto != null)
            {
                for (int i = _gDto.transform.childCount - 1; i >= 0; i--)
                {
                    GameObject childObj = _gDto.transform.GetChild(i).gameObject;
                    childObj.transform.parent = GlobalObject.houseAnchor.transform;
                    RoomProductDto childPro = ShareMethods.GetProductDataByGUID(childObj.name);
                    if (childPro != null)
                    {
                        childPro.coordinate = childObj.transform.localPosition.x + "_" + childObj.transform.localPosition.y + "_0";
                        if (ShareMethods.GetProduct3DGObj(childPro.gUID) != null)
                        {
                            GameObject childPro3DObj = ShareMethods.GetProduct3DGObj(childPro.gUID);
                            if (childPro3DObj != null)
                            {
                                childPro3DObj.transform.parent = GlobalObject.furniturePanel.transform;
                            }
                        }
                    }
                    else
                    {
                        if (ShareMethods.shareMethods.GetHouseGroupProductByGUID(childObj.name) != null)
                        {
                            HouseGroupProduct childGroup = ShareMethods.shareMethods.GetHouseGroupProductByGUID(childObj.name);
                            if (childGroup != null)
                            {
                                childGroup.coordinate = childObj.transform.localPosition.x + "_" + childObj.transform.localPosition.y + "_0";
                                if (ShareMethods.shareMethods.getGroupNodeObjIn3D(childGroup.GUID) != null)
                                {
                                    GameObject childGroup3DObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(childGroup.GUID);
                                    if (childGroup3DObj != null)
                                    {
                                        childGroup3DObj.transform.parent = GlobalObject.furniturePanel.transform;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region 添加环绕
    public void UndoOrRedoCreateAround(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Undo moves the main product out of the surround group to the group's parent, with its 3D
        // object going to furniturePanel. It hides the group and every other sub-product and marks
        // the group, the surround and those products deleted. Redo revives them all and puts the
        // main product back under the group's 2D and 3D nodes.
        HouseGroupProduct curGroup = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        HouseProAround curAround = ShareMethods.shareMethods.getHouseAroundByGUID(_data.houseProAround.GUID);
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            GameObject g2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(curGroup.GUID);
            GameObject childMain2D = ShareMethods.GetProductGObj(curAround.MainProductGUID);
            childMain2D.transform.parent = g2dobj.transform.parent;
            RoomProductDto childPro = ShareMethods.GetProductDataByGUID(curAround.MainProductGUID);
            childPro.coordinate = childMain2D.transform.localPosition.x + "_" + childMain2D.transform.localPosition.y + "_0";
            if (ShareMethods.GetProduct3DGObj(curAround.MainProductGUID) != null)
            {
                GameObject childMain3D = ShareMethods.GetProduct3DGObj(curAround.MainProductGUID);
                childMain3D.transform.parent = GlobalObject.furniturePanel.transform;
            }
            g2dobj.SetActive(false);
            GameObject g3dobj = ShareMethods.shareMethods.getGroupNodeObjIn3D(curGroup.GUID);
            if (g3dobj != null)
            {
                g3dobj.SetActive(false);
            }
            List<string> subIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(curGroup);
            for (int i = 0; i < subIDs.Count; i++)
            {
                // The main product stays live; only the other products in the group are removed.
                if (curAround.MainProductGUID != subIDs[i])
                {
                    RoomProductDto _pDto = ShareMethods.GetProductDataByGUID(subIDs[i]);
                    if (_pDto == null)
                    {
                        continue;
                    }
                    GameObject _pObj = ShareMethods.GetProductGObj(subIDs[i]);
                    GameObject _pObj3d = ShareMethods.GetProduct3DGObj(subIDs[i]);
                    _pDto.DeleteStatus = 1;
                    if (_pObj != null)
                    {
                        _pObj.SetActive(false);
                    }
                    if (_pObj3d != null)
                    {
                        _pObj3d.SetActive(false);
                    }
                }
            }
            curGroup.DeleteStatus = 1;
            curAround.DeleteStatus = 1;
        }
        else
        {
            curGroup.DeleteStatus = 0;
            curAround.DeleteStatus = 0;
            GameObject g2dobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(curGroup.GUID);
            g2dobj.SetActive(true);
            GameObject g3dobj = ShareMethods.shareMethods.getGroupNodeObjIn3D(curGroup.GUID);
            if (g3dobj != null)
            {
                g3dobj.SetActive(true);
            }
            List<string> subIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(curGroup);
            for (int i = 0; i < subIDs.Count; i++)
            {
                RoomProductDto _pDto = ShareMethods.GetProductDataByGUID(subIDs[i]);
                if (_pDto == null)
                {
                    continue;
                }
                GameObject _pObj = ShareMethods.GetProductGObj(subIDs[i]);
                GameObject _pObj3d = ShareMethods.GetProduct3DGObj(subIDs[i]);
                _pDto.DeleteStatus = 0;
                if (_pObj != null)
                {
                    _pObj.SetActive(true);
                }
                if (_pObj3d != null)
                {
                    _pObj3d.SetActive(true);
                }
            }
            GameObject childMain2D = ShareMethods.GetProductGObj(curAround.MainProductGUID);
            childMain2D.transform.parent = g2dobj.transform;
            RoomProductDto childPro = ShareMethods.GetProductDataByGUID(curAround.MainProductGUID);
            childPro.coordinate = childMain2D.transform.localPosition.x + "_" + childMain2D.transform.localPosition.y + "_0";
            if (ShareMethods.GetProduct3DGObj(curAround.MainProductGUID) != null && g3dobj != null)
            {
                GameObject childMain3D = ShareMethods.GetProduct3DGObj(curAround.MainProductGUID);
                childMain3D.transform.parent = g3dobj.transform;
            }
        }
    }

    #endregion
    #region 修改环绕
    public void UndoOrRedoModifyAroundAngle(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Direction-free. Each recorded product's coordinate and angle are applied to its 2D
        // object, keeping z, and to its 3D object at height 0 with the same angle about y. The
        // record then takes the live values, and the live DTO gets the new x_y_0 and z angle.
        for (int i = 0; i < _data.onCurrentProducts.Count; i++)
        {
            RoomProductDto _relationPDto = ShareMethods.GetProductDataByGUID(_data.onCurrentProducts[i].gUID);
            if (_relationPDto == null)
            {
                continue;
            }
            GameObject proObj = ShareMethods.GetProductGObj(_relationPDto.gUID);
            GameObject pro3DObj = ShareMethods.GetProduct3DGObj(_relationPDto.gUID);
            string[] coor = _data.onCurrentProducts[i].coordinate.Split(new char[] { '_' });
            proObj.transform.localPosition = new Vector3(float.Parse(coor[0]), float.Parse(coor[1]), proObj.transform.localPosition.z);
            proObj.transform.localEulerAngles = new Vector3(0, 0, (float)_data.onCurrentProducts[i].angle);
            if (pro3DObj != null)
            {
                pro3DObj.transform.localPosition = new Vector3(float.Parse(coor[0]) / ShareMethods.exceptNum, 0, float.Parse(coor[1]) / ShareMethods.exceptNum);
                pro3DObj.transform.localEulerAngles = new Vector3(0, (float)_data.onCurrentProducts[i].angle, 0);
            }
            _data.onCurrentProducts[i].coordinate = _relationPDto.coordinate;
            _data.onCurrentProducts[i].angle = _relationPDto.angle;
            _relationPDto.coordinate = proObj.transform.localPosition.x + "_" + proObj.transform.localPosition.y + "_0";
            _relationPDto.angle = proObj.transform.localEulerAngles.z;
        }
    }
    #endregion
    #endregion
    #region 改变产品大小
    public void UndoOrRedoChangeProductSize(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Direction-free. The record first takes the live values, then the recorded realSize
        // (length_width_height) and marginFloor are applied through Modification2DProductScale. A
        // realSize without exactly three parts scales with 1, 1, 1, so only the margin changes.
        if (_data.productDto == null)
        {
            return;
        }
        GameObject productObj = ShareMethods.GetProductGObj(_data.productDto.gUID);
        string[] spArr = _data.productDto.realSize.Split(new char[] { '_' });

        double curMarginFloor = _data.productDto.marginFloor;
        RoomProductDto relationPro = ShareMethods.GetProductDataByGUID(_data.productDto.gUID);
        _data.productDto.realSize = relationPro.realSize;
        _data.productDto.marginFloor = relationPro.marginFloor;
        Params pa = new Params();
        pa.margin = curMarginFloor;
        pa.length = 1;
        pa.width = 1;
        pa.height = 1;

        if (spArr.Length == 3)
        {
            pa.length = double.Parse(spArr[0]);
            pa.width = double.Parse(spArr[1]);
            pa.height = double.Parse(spArr[2]);
        }
        ChangeProduct.Instance.Modification2DProductScale(pa, productObj, false, false);
    }
    #endregion
}
