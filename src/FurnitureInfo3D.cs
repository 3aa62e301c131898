/*
 * Ties a placed item in the 3D scene to its stored data by GUID and flags overlaps while the item
 * is dragged. myType picks which ShareMethods lookup finds the record: 0 for products, 1 for
 * doors, 2 for windows and 3 for holes. CheckMyProDeleteStatus reads DeleteStatus from that
 * record. parentTag names the surface the item belongs on, through TypeManager.getTag when
 * dtoParms is set. The trigger handlers keep currentOverlapFurs, the shared
 * CHouse3D_Drag.isTriggerStay flag and the tint in step, so enters and exits for the same pair
 * must balance.
 */
using System.Collections.Generic;
using UnityEngine;

public class FurnitureInfo3D : MonoBehaviour
{
    /// <summary>
    /// Chooses the lookup in CheckMyProDeleteStatus. When dtoParms is null it also decides the
    /// parentTag fallback, where any value above 0 gives "wall".
    /// </summary>
    public int myType;
    public string myProGUID;
    public ProduceSortList myProSort;
    public Products dtoParms;

    public GameObject furniture;
    public GameObject parentWall;
    /// <summary>
    /// Holds the furniture objects of other items that overlap this one now. List.Add keeps
    /// duplicates, so two enters for the same object need two exits before the count reaches 0.
    /// </summary>
    public List<GameObject> currentOverlapFurs = new List<GameObject>();
    public bool isNewPinHua;
    public YaoXianDto yaoXianDto;
    public BoDaXianDto boDaXianDto;

    /// <summary>
    /// 停用状态
    /// </summary>
    /// <returns></returns>
    public bool CheckMyProDeleteStatus()
    {
        // Stays false when myType is outside 0 to 3 or when the lookup finds no record. Each
        // branch calls its lookup twice, so each check searches ShareMethods twice.
        bool result = false;
        switch (myType)
        {
            case 0:
                if (GetMyProductDto() != null && GetMyProductDto().DeleteStatus == 1)
                {
                    result = true;
                }
                break;
            case 1:
                if (GetMyDoorDto() != null && GetMyDoorDto().DeleteStatus == 1)
                {
                    result = true;
                }
                break;
            case 2:
                if (GetMyWinDto() != null && GetMyWinDto().DeleteStatus == 1)
                {
                    result = true;
                }
                break;
            case 3:
                if (GetMyHoleDto() != null && GetMyHoleDto().DeleteStatus == 1)
                {
                    result = true;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Each getter searches again by myProGUID on every call and stores nothing on this component.
    /// </summary>
    public RoomProductDto GetMyProductDto()
    {
        return ShareMethods.GetProductDataByGUID(myProGUID);
    }

    public RoomWallDoorDto GetMyDoorDto()
    {
        return ShareMethods.searchDoorFromData(myProGUID);
    }

    public RoomWallWindowDto GetMyWinDto()
    {
        return ShareMethods.searchWindowFromData(myProGUID);
    }

    public RoomWallHoleDto GetMyHoleDto()
    {
        return ShareMethods.searchHoleFromData(myProGUID);
    }

    public string parentTag
    {
        get
        {
            if (dtoParms != null)
            {
                return TypeManager.getTag(dtoParms.proSort);
            }
            else
            {
                // Example: a window (myType 2) with no dtoParms gives "wall", and a product
                // (myType 0) gives "floor".
                return myType > 0 ? "wall" : "floor";
            }
        }
    }

    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Contacts are filtered by name substring, so any collider whose name contains "Wall" or
        // "Floor" never counts as an overlap.
        if (other.name.Contains("Wall") || other.name.Contains("Floor"))
        {
            return;
        }

        // Items of the ShiPin or ChuangLian sort never report overlaps, whether they are this
        // object or the other one checked below.
        if (dtoParms != null)
        {
            if (dtoParms.proSort == ProduceSortList.defaultShiPinID || dtoParms.proSort == ProduceSortList.defaultChuangLianID)
            {
                return;
            }
        }

        // Only colliders tagged "player" that carry their own FurnitureInfo3D count, and the other
        // item's furniture object is the one recorded.
        if (other != null && other.CompareTag("player"))
        {
            FurnitureInfo3D fInfo = other.GetComponent<FurnitureInfo3D>();
            if (fInfo == null) return;
            if (fInfo.dtoParms != null)
            {
                if (fInfo.dtoParms.proSort == ProduceSortList.defaultShiPinID || fInfo.dtoParms.proSort == ProduceSortList.defaultChuangLianID)
                {
                    return;
                }
            }

            CHouse3D_Drag.isTriggerStay = true;
            // A furniture object with no dtoParms is treated as not being of the ShiPin sort.
            if (dtoParms == null || dtoParms.proSort != ProduceSortList.defaultShiPinID)
            {
                // Tints this item's own furniture hierarchy with the overlap colour, not the other
                // item's.
                CHouse3D_Drag.setObjectColorWithChild(furniture, CHouse3D_Drag.overColor);
                currentOverlapFurs.Add(fInfo.furniture);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {

        if (other.name.Contains("Wall") || other.name.Contains("Floor"))
        {
            return;
        }

        if (dtoParms != null)
        {
            if (dtoParms.proSort == ProduceSortList.defaultShiPinID || dtoParms.proSort == ProduceSortList.defaultChuangLianID)
            {
                return;
            }
        }

        if (other != null && other.CompareTag("player"))
        {
            FurnitureInfo3D fInfo = other.GetComponent<FurnitureInfo3D>();
            if (fInfo == null) return;

            if (fInfo.dtoParms != null)
            {
                if (fInfo.dtoParms.proSort == ProduceSortList.defaultShiPinID || fInfo.dtoParms.proSort == ProduceSortList.defaultChuangLianID)
                {
                    return;
                }
            }

            // The shared flag is cleared only once this object no longer overlaps any others in
            // currentOverlapFurs.
            currentOverlapFurs.Remove(fInfo.furniture);
            // Example: while overlapping A and B, leaving B still leaves A in the list, so the
            // overlap colour stays until A is left too.
            if (currentOverlapFurs.Count == 0)
            {
                CHouse3D_Drag.isTriggerStay = false;
                CHouse3D_Drag.setObjectColorWithChild(furniture, CHouse3D_Drag.cWhite);
            }
            fInfo.GetComponent<BoxCollider>().enabled = false;
            //解决与墙裙碰撞问题的办法是，离开碰撞体时让对方的box碰撞体失效
        }
    }

    #region 克隆
    /// <summary>
    /// 克隆自己
    /// </summary>
    /// <returns></returns>
    public FurnitureInfo3D Clone()
    {
        // MemberwiseClone makes a shallow copy, so the clone shares currentOverlapFurs, dtoParms
        // and every GameObject reference with this component.
        return (FurnitureInfo3D)this.MemberwiseClone();
    }
    #endregion
}
