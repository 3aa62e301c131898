/*
 * Builds, finds and updates the scene nodes for product groups, both in the 2D plan under
 * GlobalObject.houseAnchor and in the 3D scene under GlobalObject.furniturePanel, and keeps the
 * group data in currentProgramData consistent. Group nesting is stored three ways: Level,
 * ParentGUID, and a key string made of "_"-prefixed ancestor GUIDs; ChangeGroupAllSubKeyAndLevel
 * rewrites all three, and the sub-group and product queries read the key. Each created node is
 * named after its group GUID and added to allGroupParentNodesIn2D or allGroupParentNodesIn3D, and
 * every create path first looks a node up by that name, so calling a create method again reuses
 * the node. The create3D path loads products in a coroutine and can build the matching 2D group
 * from there. The around-placement records (HouseProAround) live in proAroundList and are removed
 * only by setting DeleteStatus to 1.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

public partial class ShareMethods : MonoBehaviour
{
    /// ------------------------------------------LayOut操作组节点-----------------------------------------------///
    /// 
    /// <summary>
    /// 创建组为一个节点（由于成组功能锁死2D的位置信息到3D中，所以对于3D中锁死使用的节点均添加至HouseLayoutController的HouseGroupNode）
    /// </summary>
    /// <param name="newGroup"> 数据节点 </param>
    /// <returns> 创建的节点 </returns>
    public GameObject addGroupParentObjIn2D(HouseGroupProduct newGroup)
    {
        shareMethods.AddDiagnosisLogStrMessage("addGroupParentObjIn2D start");
        GameObject cGroup = null;
        if (newGroup != null)
        {
            // A node is built only when no registered node already carries this GUID as its name;
            // otherwise the existing node is returned unchanged, with none of the data below
            // applied to it.
            if (getGroupNodeObjIn2D(newGroup.GUID) == null)
            {
                cGroup = new GameObject();
                // The position set below is local, so it is relative to the house anchor and not
                // to the world.
                cGroup.transform.parent = GlobalObject.houseAnchor.transform;
                // The coordinate is "x_y" or "x_y_z". For example, "120_45" gives local position
                // (120, 45, -6) and "120_45_-3" gives (120, 45, -3). An empty third part keeps -6.
                // Fewer than two parts, or a part that is not a number, makes the parse throw.
                string[] cCoordinate = newGroup.coordinate.Split('_');
                float cX = float.Parse(cCoordinate[0]);
                float cY = float.Parse(cCoordinate[1]);
                float cZ = -6f;
                if (newGroup.coordinate.Split('_').Length == 3)
                {
                    if (newGroup.coordinate.Split('_')[2] != null && newGroup.coordinate.Split('_')[2] != string.Empty)
                    {
                        cZ = float.Parse(newGroup.coordinate.Split('_')[2]);
                    }
                }
                cGroup.transform.localPosition = new Vector3(cX, cY, cZ);
                // The 2D plan rotates only about Z. angel is used as degrees, because
                // localEulerAngles takes degrees.
                cGroup.transform.localEulerAngles = new Vector3(0, 0, (float)newGroup.angel);
                //获得水平镜像的数据
                int fX = 1;
                int fY = 1;
                // FlipStatus holds two characters: the first is the X mirror and the second is the
                // Y mirror, where '1' means mirrored (scale -1). For example, "10" gives scale
                // (-1, 1, 1). Any other value leaves both axes at 1.
                if (newGroup.FlipStatus == "01")
                {
                    fX = 1; fY = -1;
                }
                else if (newGroup.FlipStatus == "00")
                {
                    fX = 1; fY = 1;
                }
                else if (newGroup.FlipStatus == "11")
                {
                    fX = -1; fY = -1;
                }
                else if (newGroup.FlipStatus == "10")
                {
                    fX = -1; fY = 1;
                }
                // The name has to equal the GUID, because getGroupNodeObjIn2D finds nodes only by
                // name.
                cGroup.name = newGroup.GUID;
                cGroup.transform.localScale = new Vector3(fX, fY, 1);
                // Registering the node lets later calls reuse it instead of creating a second node
                // for the same group.
                allGroupParentNodesIn2D.Add(cGroup);
            }
            else
                cGroup = getGroupNodeObjIn2D(newGroup.GUID);
        }
        shareMethods.AddDiagnosisLogStrMessage("addGroupParentObjIn2D end");
        return cGroup;
    }

    /// <summary>
    /// 创建3D组节点
    /// </summary>
    /// <param name="newGroup"> 数据节点</param>
    /// <returns> 创建的节点 </returns>
    public GameObject addGroupParentNodeIn3D(HouseGroupProduct newGroup)
    {
        shareMethods.AddDiagnosisLogStrMessage("addGroupParentNodeIn3D");
        GameObject cGroup = null;
        // newGroup has no null check here, so the caller must pass a group.
        if (getGroupNodeObjIn3D(newGroup.GUID) == null)
        {
            cGroup = new GameObject();
            cGroup.transform.parent = GlobalObject.furniturePanel.transform;
            string[] cCoordinate = newGroup.coordinate.Split('_');
            float cX = float.Parse(cCoordinate[0]);
            float cY = float.Parse(cCoordinate[1]);
            // Plan x maps to 3D x and plan y maps to 3D z, both divided by exceptNum, and the
            // height is 0. For "300_200" the local position is (300/exceptNum, 0, 200/exceptNum).
            // Any third coordinate part is ignored.
            cGroup.transform.localPosition = new Vector3(cX / exceptNum, 0, cY / exceptNum);
            // The plan's Z rotation becomes a Y rotation with the opposite sign, so the 3D node
            // turns the same way the 2D drawing shows it.
            cGroup.transform.localEulerAngles = new Vector3(0, -(float)newGroup.angel, 0);
            // This path applies no mirroring. The create3DGroupObj path applies FlipStatus through
            // MirrorOverturn instead.
            cGroup.transform.localScale = Vector3.one;
            cGroup.name = newGroup.GUID;
            allGroupParentNodesIn3D.Add(cGroup);
        }
        else
            cGroup = getGroupNodeObjIn3D(newGroup.GUID);
        return cGroup;
    }


    /// <summary>
    /// 根据节点名得到2D节点
    /// </summary>
    /// <param name="cGUID"></param>
    /// <returns></returns>
    public GameObject getGroupNodeObjIn2D(string cGUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("getGroupNodeObjIn2D start");
        GameObject targetGroup = null;
        // A null or empty registry gives null. This lookup has no side effects other than logging.
        if (allGroupParentNodesIn2D != null && allGroupParentNodesIn2D.Count > 0)
        {
            // The loop never breaks, so if several registered nodes share the name, the last one
            // wins.
            for (int i = 0; i < allGroupParentNodesIn2D.Count; i++)
            {
                // Unity's overloaded null test also treats destroyed GameObjects as null, so nodes
                // destroyed elsewhere are skipped even though they remain in the list.
                if (allGroupParentNodesIn2D[i] != null && allGroupParentNodesIn2D[i].name == cGUID)
                {
                    targetGroup = allGroupParentNodesIn2D[i];

                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("getGroupNodeObjIn2D end");
        return targetGroup;
    }

    public GameObject getGroupNodeObjIn3D(string cGUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("getGroupNodeObjIn3D");
        GameObject targetGroup = null;
        // Unlike the 2D lookup, this one does not check the list for null, so
        // allGroupParentNodesIn3D must already exist. When names repeat, the last match is
        // returned.
        for (int i = 0; i < allGroupParentNodesIn3D.Count; i++)
        {
            if (allGroupParentNodesIn3D[i] != null && allGroupParentNodesIn3D[i].name == cGUID)
            {
                targetGroup = allGroupParentNodesIn3D[i];
            }
        }
        return targetGroup;
    }

    /// ------------------------------------------LayOut操作组-----------------------------------------------///
    /// 1，删除组  
    /// <summary>
    /// 修改组级别和组key
    /// </summary>
    /// <param name="groupObj"></param>
    public void ChangeGroupAllSubKeyAndLevel(HouseGroupProduct groupObj, string addKey)
    {
        shareMethods.AddDiagnosisLogStrMessage("ChangeGroupAllSubKeyAndLevel");
        // A null group is ignored, so deleteGroup can pass its argument through without checking
        // it.
        if (groupObj == null)
        {
            return;
        }
        // A non-null addKey means the group is nested into the parent group with that GUID (+1). A
        // null addKey means the group is dissolved, so its descendants move up one level (-1).
        int addNum = 1;
        if (addKey != null)
        {
            addNum = 1;
        }
        else
        {
            addNum = -1;
        }
        //修改当前组的level
        groupObj.Level += addNum;
        if (addNum == 1)
        {
            groupObj.ParentGUID = addKey;
            // The key gains the new parent as its outermost ancestor. For example, a top-level
            // group B with key "_" nested into A gets key "_A_", and a call to
            // GetProductInGroupAndLevel1Group then reads A back as its level-1 group.
            groupObj.key = "_" + addKey + groupObj.key;
        }
        shareMethods.AddDiagnosisLogStrMessage("ChangeGroupAllSubKeyAndLevel 111");
        // The loop checks every group in the list, including groups already marked deleted.
        foreach (HouseGroupProduct cGroup in currentProgramData.groupProductList)
        {
            // Descendants are found by a substring match of this group's GUID inside their key;
            // the group itself is excluded.
            if (cGroup.key.Contains(groupObj.GUID) && cGroup.GUID != groupObj.GUID)
            {
                cGroup.Level += addNum;
                if (addNum == 1)
                {
                    // Each descendant gets the same prefix, so its whole ancestor chain stays in
                    // step. For example, C with key "_B_" becomes "_A_B_" when B joins A.
                    cGroup.key = "_" + addKey + cGroup.key;
                }
                else
                {
                    // Only direct children point at this group through ParentGUID, so only they
                    // lose their parent reference. Deeper descendants keep their own parent.
                    if (cGroup.ParentGUID == groupObj.GUID)
                    {
                        cGroup.ParentGUID = null;
                    }
                    // This removes the dissolved group from each descendant's chain. For example,
                    // when A is dissolved, "_A_B_" becomes "_B_" and "_A_" becomes "_".
                    cGroup.key = cGroup.key.Replace("_" + groupObj.GUID, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// 根据组ID得到组数据
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public HouseGroupProduct GetHouseGroupProductByGUID(string guid)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetHouseGroupProductByGUID");
        HouseGroupProduct groupData = null;
        // The search stops at the first group with a matching GUID, whether or not that group is
        // deleted, and returns null when none matches.
        foreach (HouseGroupProduct currentGroup in currentProgramData.groupProductList)
        {
            if (currentGroup.GUID == guid)
            {
                groupData = currentGroup;
                break;
            }
        }
        return groupData;
    }

    /// <summary>
    /// 删除组
    /// </summary>
    /// <param name="groupObj"></param>
    public void deleteGroup(HouseGroupProduct groupObj)
    {
        shareMethods.AddDiagnosisLogStrMessage("deleteGroup");
        if (groupObj == null)
        {
            return;
        }
        // Descendants are unlinked first, while groupObj.GUID still appears in their keys; after
        // this they no longer reference the deleted group.
        ChangeGroupAllSubKeyAndLevel(groupObj, null);
        // The group stays in groupProductList and is only flagged as deleted, and the lookups skip
        // it by that flag.
        groupObj.DeleteStatus = 1;
        foreach (var aroundPro in currentProgramData.proAroundList)
        {
            if (aroundPro.DeleteStatus == 1)
            {
                continue;
            }
            // An around record belongs to the group when its SubProGUIDs string exactly equals the
            // group's Products string, including the order of the GUIDs. Only the first such
            // record that is not yet deleted is flagged.
            if (groupObj.Products == aroundPro.SubProGUIDs)
            {
                aroundPro.DeleteStatus = 1;
                break;
            }
        }
    }

    /// <summary>
    /// 2,得到组的所有商品
    /// </summary>
    /// <param name="groupObj"></param>
    /// <returns></returns>
    public List<string> GetGroupAllSubProduct(HouseGroupProduct groupObj)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetGroupAllSubProduct");
        List<string> subProductList = new List<string>();
        // Split always returns at least one element, so this test only guards against null. Empty
        // entries, such as one left by a trailing comma, are kept from the group's own list.
        if (groupObj.Products != null && groupObj.Products.Split(',').Length > 0)
        {
            string[] currentChildPro = groupObj.Products.Split(',');
            foreach (string subProduct in currentChildPro)
            {
                if (!subProductList.Contains(subProduct))
                {
                    subProductList.Add(subProduct);
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetGroupAllSubProduct 11");
        // Descendants are groups whose key contains this GUID and whose Level is higher. Their
        // non-empty product GUIDs are added after the group's own, with duplicates dropped and the
        // first-seen order kept. Deleted groups are not filtered out.
        foreach (HouseGroupProduct currentGroup in currentProgramData.groupProductList)
        {
            if (currentGroup.key.Contains(groupObj.GUID) && currentGroup.GUID != groupObj.GUID && currentGroup.Level > groupObj.Level && currentGroup.Products != null && currentGroup.Products.Split(',').Length > 0)
            {
                string[] currentGroupPro = currentGroup.Products.Split(',');
                foreach (string subProduct in currentGroupPro)
                {
                    if (subProduct != null && subProduct != string.Empty)
                    {
                        if (!subProductList.Contains(subProduct))
                        {
                            subProductList.Add(subProduct);
                        }
                    }
                }
            }
        }
        return subProductList;
    }


    /// <summary>
    /// 仅得到组的包含的商品
    /// </summary>
    /// <param name="groupObj"></param>
    /// <returns></returns>
    public List<string> GetGroupSubProduct(HouseGroupProduct groupObj)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetGroupSubProduct");
        List<string> subProductList = new List<string>();
        // This returns only this group's own product GUIDs, de-duplicated, without looking at
        // sub-groups. Products must not be null only when groupObj itself is null, which makes
        // this throw.
        if (groupObj.Products != null && groupObj.Products.Split(',').Length > 0)
        {
            string[] currentChildPro = groupObj.Products.Split(',');
            foreach (string subProduct in currentChildPro)
            {
                if (!subProductList.Contains(subProduct))
                {
                    subProductList.Add(subProduct);
                }
            }
        }
        return subProductList;
    }

    public List<HouseGroupProduct> GetGroupSubGroups(HouseGroupProduct group)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetGroupSubGroups");
        List<HouseGroupProduct> subGroupList = new List<HouseGroupProduct>();
        foreach (HouseGroupProduct currentGroup in currentProgramData.groupProductList)
        {
            // Only live groups whose key chain contains this group's GUID are collected, so the
            // result holds descendants at every depth.
            if (currentGroup != null && currentGroup.DeleteStatus == 0)
            {
                if (currentGroup.key.Contains(group.GUID))
                {
                    subGroupList.Add(currentGroup);
                }
            }
        }
        //5。根据level， 排序
        int tMin = 0;
        // A selection sort orders the groups by ascending Level, so outer groups come before inner
        // ones. For example, levels [3,1,2] become [1,2,3]. The order is not stable among equal
        // levels.
        for (int i = 0; i < subGroupList.Count - 1; i++)
        {
            tMin = i;
            for (int x = i + 1; x < subGroupList.Count; x++)
            {
                if (subGroupList[x].Level < subGroupList[tMin].Level)
                {
                    tMin = x;
                }
            }
            HouseGroupProduct tempSubGroup = subGroupList[tMin];
            subGroupList[tMin] = subGroupList[i];
            subGroupList[i] = tempSubGroup;
        }
        return subGroupList;
    }

    /// <summary>
    /// 3，删除商品的时候判断组
    /// </summary>  
    /// <param name="groupData"></param>
    /// <param name="obj"></param>
    public void GetProductInGroupAndLevel1Group(string objGUID, out HouseGroupProduct groupData, out HouseGroupProduct level1Group)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetProductInGroupAndLevel1Group");
        groupData = null;
        level1Group = null;
        string proGUID = objGUID;
        // A 3D object name carries a suffix after the GUID. For example, "abc_3D" is reduced to
        // "abc" by taking the text before the first '_'.
        if (objGUID.Contains("_3D"))
        {
            proGUID = objGUID.Split('_')[0];
        }
        shareMethods.AddDiagnosisLogStrMessage("GetProductInGroupAndLevel1Group proGUID = " + proGUID);
        foreach (HouseGroupProduct currentGroup in currentProgramData.groupProductList)
        {
            if (currentGroup.DeleteStatus == 1)
            {
                continue;
            }
            // The match is a substring test on the comma-separated Products string, and the first
            // live group that matches wins.
            if (currentGroup.Products != null && currentGroup.Products != string.Empty && currentGroup.Products.Contains(proGUID))
            {
                groupData = currentGroup;
                // A key of "_" marks a top-level group, so the group is its own level-1 group.
                if (currentGroup.key == "_")
                {
                    level1Group = groupData;
                }
                else
                {
                    // The first ancestor in the key is the outermost group. For example, "_A_B_"
                    // splits to ["", "A", "B", ""], so A is looked up. If A is not found,
                    // level1Group stays null while groupData is set.
                    string[] groupAllParent = currentGroup.key.Split('_');
                    level1Group = GetHouseGroupProductByGUID(groupAllParent[1]);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 4，共用的2D创建组
    /// </summary>
    /// <param name="newHouseGroup"></param>
    /// <param name="IndexInGroup"></param>
    /// <param name="IsGroupData"></param>
    public GameObject create2DGroupByData(HouseGroupProduct _newHouseGroup)
    {
        shareMethods.AddLogStrMessage("create2DGroupByData begin _newHouseGroup = " + _newHouseGroup.GUID);
        GameObject groupObj = null;
        // 2_创建组节点
        GameObject fatherObj = GlobalObject.houseAnchor;
        // 2.1_创建组对象
        groupObj = create2DGroupObj(_newHouseGroup, fatherObj);
        List<HouseGroupProduct> tempGroupList = shareMethods.GetGroupSubGroups(_newHouseGroup);
        if (tempGroupList != null && tempGroupList.Count > 0)
        {
            // All sub-group nodes are created and re-parented to their parent nodes first. Because
            // of that, the create2DGroupObj calls below find the nodes already present and only
            // add any missing product objects.
            createGroupAndSubGroupsNodeObjIn2D(tempGroupList);
            for (int i = 0; i < tempGroupList.Count; i++)
            {
                if (tempGroupList[i].GUID != _newHouseGroup.GUID)
                {
                    HouseGroupProduct subGroup = shareMethods.GetHouseGroupProductByGUID(tempGroupList[i].GUID);
                    Transform parentTransform = GlobalObject.houseAnchor.transform;
                    // The anchor is the fallback parent when the parent node is missing. It is
                    // used only if create2DGroupObj still has to build the node.
                    if (subGroup.ParentGUID != null && shareMethods.getGroupNodeObjIn2D(subGroup.ParentGUID) != null)
                    {
                        parentTransform = shareMethods.getGroupNodeObjIn2D(subGroup.ParentGUID).transform;
                    }
                    create2DGroupObj(subGroup, parentTransform.gameObject);
                }
            }
        }
        return groupObj;
    }

    /// <summary>
    /// 创建2D组
    /// </summary>
    /// <param name="_newHouseGroup"></param>
    /// <param name="parentNode"></param>
    /// <returns></returns>
    public GameObject create2DGroupObj(HouseGroupProduct _newHouseGroup, GameObject parentNode)
    {
        shareMethods.AddDiagnosisLogStrMessage("create2DGroupObj strat");
        GameObject groupObj = null;
        // The build branch creates the node together with its products. The reuse branch keeps the
        // node's transform and only fills in missing products.
        if (getGroupNodeObjIn2D(_newHouseGroup.GUID) == null)
        {
            groupObj = new GameObject();
            string[] tempCoordinate = _newHouseGroup.coordinate.Split('_');
            groupObj.transform.parent = parentNode.transform;
            //添加没有添加的商品
            if (_newHouseGroup.Products != null)
            {
                string[] groupProducts = _newHouseGroup.Products.Split(',');
                for (int i = 0; i < groupProducts.Length; i++)
                {
                    RoomProductDto newProduct = GetProductDataByGUID(groupProducts[i]);
                    // A product is created only when its data exists and no scene object with its
                    // GUID exists yet. Products already in the scene are neither duplicated nor
                    // moved into the group.
                    if (newProduct != null && GetProductGObj(newProduct.gUID) == null)
                    {
                        GameObject proObj2D = DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj2D(newProduct);
                        if (proObj2D != null)
                        {
                            proObj2D.transform.parent = groupObj.transform;
                            string[] coord = newProduct.coordinate.Split('_');
                            // The product's coordinate is read as local to the group node, and its
                            // z is 0 inside the group.
                            proObj2D.transform.localPosition = new Vector3(float.Parse(coord[0]), float.Parse(coord[1]), 0);
                            proObj2D.transform.localScale = new Vector3(1, 1, 1);
                            proObj2D.transform.localEulerAngles = new Vector3(0, 0, (float)newProduct.angle);
                            ChangeProduct.Instance.MirrorOverturn(newProduct.FlipStatus, proObj2D, false, false);
                            // Each new product is assigned to the room recorded on the group.
                            CHouse2D.cHouse2D.SetProductInRoomByGUID(proObj2D.name, _newHouseGroup.RoomDtoGUID);
                        }
                    }
                }
            }
            // Unlike addGroupParentObjIn2D, z is always -6 here, and any third coordinate part is
            // ignored.
            groupObj.transform.localPosition = new Vector3(float.Parse(tempCoordinate[0]), float.Parse(tempCoordinate[1]), -6);
            groupObj.transform.localEulerAngles = new Vector3(0, 0, (float)_newHouseGroup.angel);
            groupObj.transform.localScale = Vector3.one;
            // Mirroring goes through MirrorOverturn instead of the scale-based flip that
            // addGroupParentObjIn2D uses, so the scale is first reset to one.
            ChangeProduct.Instance.MirrorOverturn(_newHouseGroup.FlipStatus, groupObj, false, true);
            groupObj.name = _newHouseGroup.GUID;
            shareMethods.allGroupParentNodesIn2D.Add(groupObj);
        }
        else
        {
            // This repeats the product fill of the build branch on the existing node, so a group
            // whose node already exists still gets any products that are missing.
            groupObj = getGroupNodeObjIn2D(_newHouseGroup.GUID);
            if (_newHouseGroup.Products != null)
            {
                string[] groupProducts = _newHouseGroup.Products.Split(',');
                for (int i = 0; i < groupProducts.Length; i++)
                {
                    RoomProductDto newProduct = GetProductDataByGUID(groupProducts[i]);
                    if (newProduct != null && GetProductGObj(newProduct.gUID) == null)
                    {
                        GameObject proObj2D = DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj2D(newProduct);
                        if (proObj2D != null)
                        {
                            proObj2D.transform.parent = groupObj.transform;
                            string[] coord = newProduct.coordinate.Split('_');
                            proObj2D.transform.localPosition = new Vector3(float.Parse(coord[0]), float.Parse(coord[1]), 0);
                            proObj2D.transform.localScale = new Vector3(1, 1, 1);
                            proObj2D.transform.localEulerAngles = new Vector3(0, 0, (float)newProduct.angle);
                            ChangeProduct.Instance.MirrorOverturn(newProduct.FlipStatus, proObj2D, false, false);
                            CHouse2D.cHouse2D.SetProductInRoomByGUID(proObj2D.name, _newHouseGroup.RoomDtoGUID);
                        }
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("create2DGroupObj end");
        return groupObj;
    }

    /// <summary>
    /// 创建3D组
    /// </summary>
    /// <param name="_newHouseGroup"></param>
    /// <returns></returns>
    public GameObject create3DGroupByData(HouseGroupProduct _newHouseGroup)
    {
        shareMethods.AddDiagnosisLogStrMessage("create3DGroupByData");
        GameObject groupObj = null;
        // 2_创建组节点
        // 2.1_创建组对象
        groupObj = create3DGroupObj(_newHouseGroup, GlobalObject.furniturePanel);
        List<HouseGroupProduct> tempGroupList = shareMethods.GetGroupSubGroups(_newHouseGroup);
        if (tempGroupList != null && tempGroupList.Count > 0)
        {
            // The sub-group nodes are built and nested first, so each create3DGroupObj call below
            // reuses its node and only starts product loading for it.
            createGroupAndSubGroupsNodeObjIn3D(tempGroupList);
            for (int i = 0; i < tempGroupList.Count; i++)
            {
                if (tempGroupList[i].GUID != _newHouseGroup.GUID)
                {
                    HouseGroupProduct subGroup = shareMethods.GetHouseGroupProductByGUID(tempGroupList[i].GUID);
                    // Unlike the 2D path, the fallback parent is the requested group node and not
                    // the scene root.
                    GameObject parentObj = groupObj;
                    if (subGroup.ParentGUID != null && shareMethods.getGroupNodeObjIn3D(subGroup.ParentGUID) != null)
                    {
                        // Each subgroup is attached to its parent node, and groupObj stays the
                        // requested group node that is returned.
                        parentObj = shareMethods.getGroupNodeObjIn3D(subGroup.ParentGUID);
                    }
                    create3DGroupObj(subGroup, parentObj);
                }
            }
        }
        return groupObj;
    }

    /// <summary>
    /// 创建3D组
    /// </summary>
    /// <param name="_newHouseGroup"></param>
    /// <param name="parentNode"></param>
    /// <returns></returns>
    public GameObject create3DGroupObj(HouseGroupProduct _newHouseGroup, GameObject parentNode)
    {
        shareMethods.AddDiagnosisLogStrMessage("create3DGroupObj");
        GameObject groupObj = null;
        // The coordinate is split before the existence check, so it must parse even when the node
        // is only reused.
        string[] tempCoordinate = _newHouseGroup.coordinate.Split('_');
        if (getGroupNodeObjIn3D(_newHouseGroup.GUID) == null)
        {
            groupObj = new GameObject();
            groupObj.transform.parent = parentNode.transform;

            groupObj.transform.localPosition = new Vector3(float.Parse(tempCoordinate[0]) / exceptNum, 0, float.Parse(tempCoordinate[1]) / exceptNum);
            groupObj.transform.localEulerAngles = new Vector3(0, -(float)_newHouseGroup.angel, 0);
            groupObj.transform.localScale = Vector3.one;
            // The node is mirrored according to FlipStatus. The rest of the transform is the same
            // as in addGroupParentNodeIn3D: plan x and y divided by exceptNum, and the angle
            // negated about Y.
            ChangeProduct.Instance.MirrorOverturn(_newHouseGroup.FlipStatus, groupObj, true, true);
            groupObj.name = _newHouseGroup.GUID;
            shareMethods.allGroupParentNodesIn3D.Add(groupObj);
        }
        else
        {
            groupObj = getGroupNodeObjIn3D(_newHouseGroup.GUID);
        }
        if (_newHouseGroup.Products != null)
        {
            string[] groupProducts = _newHouseGroup.Products.Split(',');
            // Product loading always runs, in both the build and reuse branches, as a coroutine on
            // this MonoBehaviour, so the method returns before any product objects exist.
            StartCoroutine(CreateGroup3DPros(groupProducts, groupObj, _newHouseGroup));
        }
        return groupObj;
    }

    //3D组商品创建
    IEnumerator CreateGroup3DPros(string[] addGroupProObjs, GameObject parentNode, HouseGroupProduct _newHouseGroup)
    {
        shareMethods.AddDiagnosisLogStrMessage("CreateGroup3DPros");
        for (int i = 0; i < addGroupProObjs.Length; i++)
        {
            RoomProductDto cProDto = GetProductDataByGUID(addGroupProObjs[i]);
            if (cProDto != null)
            {
                string[] cProDtocoordiante = cProDto.coordinate.Split('_');
                Products proDto = CSencesController.Instance.fnGetProducts(cProDto.productID);

                string fileUrl = null;
                // The file path comes from the room product's texture URL when
                // CheckRoomProductIsPinHua is true, and otherwise from the first model's U3D file
                // URL, so ModelList must not be empty.
                if (shareMethods.CheckRoomProductIsPinHua(cProDto))
                {
                    fileUrl = ReturnChoosePath(cProDto.ProductDtoTextureURL, proDto.ID);
                }
                else
                {
                    fileUrl = ReturnChoosePath(proDto.ModelList[0].U3DFileUrl, proDto.ID);
                }
                // Only assets already in loaderObjectDic are instantiated right away. Others go to
                // the loading-box coroutine instead.
                if (shareMethods.loaderObjectDic.ContainsKey(fileUrl))
                {
                    GameObject proObj = DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj3D(cProDto, proDto);
                    if (proObj != null)
                    {
                        proObj.transform.parent = parentNode.transform;
                        // The height comes from marginFloor and the plan y becomes 3D z, all
                        // divided by exceptNum like the group nodes.
                        proObj.transform.localPosition = new Vector3(float.Parse(cProDtocoordiante[0]) / exceptNum,
                                                                    (float)cProDto.marginFloor / exceptNum,
                                                                    float.Parse(cProDtocoordiante[1]) / exceptNum);
                        // Rotation is reset to zero relative to the group node. The product's own
                        // mirror is applied below.
                        proObj.transform.localEulerAngles = new Vector3(0, 0, 0);

                        string[] originalSizeArray = cProDto.originalSize.Split('_');
                        string[] realSizeArray = cProDto.realSize.Split('_');
                        // Size strings have three parts. Index 0 scales X, index 2 scales Y and
                        // index 1 scales Z, and a zero original on Y or Z keeps that axis at 1.
                        // For example, original "100_50_80" and real "200_50_40" give scale (2,
                        // 0.5, 1).
                        float proScaleX = float.Parse(realSizeArray[0]) / float.Parse(originalSizeArray[0]);
                        float proScaleY = 1;
                        if (originalSizeArray[2] != "0")
                        {
                            proScaleY = float.Parse(realSizeArray[2]) / float.Parse(originalSizeArray[2]);
                        }
                        float proScaleZ = 1;
                        if (originalSizeArray[1] != "0")
                        {
                            proScaleZ = float.Parse(realSizeArray[1]) / float.Parse(originalSizeArray[1]);
                        }
                        proObj.transform.localScale = new Vector3(proScaleX, proScaleY, proScaleZ);
                        ChangeProduct.Instance.FurnitureMirrorImage(cProDto.FlipStatus, proObj, true, false);
                    }
                    // After the first product that is placed, the 2D counterpart of the group is
                    // built if it does not exist yet. Later iterations see the node and skip this.
                    if (getGroupNodeObjIn2D(_newHouseGroup.GUID) == null)
                    {
                        GameObject newGroup = shareMethods.create2DGroupByData(_newHouseGroup);
                    }
                }
                else
                {
                    // The loop waits until this coroutine finishes before going to the next GUID.
                    // The product is not placed under parentNode in this pass.
                    yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBox(cProDto, proDto));
                }
            }
        }
    }

    /// <summary>
    /// 修改 在之前的基础上
    /// 创建组并创建子节点列表中的组
    /// </summary>
    /// <param name="addGroup"></param>
    public void createGroupAndSubGroupsNodeObjIn2D(List<HouseGroupProduct> addGroup)
    {
        shareMethods.AddDiagnosisLogStrMessage("createGroupAndSubGroupsNodeObjIn2D");
        // First pass: every group in the list gets a node, or has its existing one fetched,
        // directly under the house anchor. This lets the second pass find every parent node
        // whatever the list order.
        for (int i = 0; i < addGroup.Count; i++)
        {
            shareMethods.addGroupParentObjIn2D(addGroup[i]);
        }
        for (int i = 0; i < addGroup.Count; i++)
        {
            HouseGroupProduct curGroup = addGroup[i];
            // A ParentGUID of five characters or fewer is treated as no parent, so the group stays
            // at the anchor.
            if (curGroup.ParentGUID != null && curGroup.ParentGUID != string.Empty && curGroup.ParentGUID.Length > 5)
            {
                GameObject curGroupObj = shareMethods.getGroupNodeObjIn2D(curGroup.GUID);
                //添加创建组父节点功能
                if (shareMethods.getGroupNodeObjIn2D(curGroup.ParentGUID) == null)
                {
                    // When the parent is outside the list, its node is created from the group
                    // data. If that data is not found, no parent node exists and the group remains
                    // under the anchor.
                    HouseGroupProduct tempGroup = shareMethods.GetHouseGroupProductByGUID(curGroup.ParentGUID);
                    shareMethods.addGroupParentObjIn2D(tempGroup);
                }
                GameObject upGroupObj = shareMethods.getGroupNodeObjIn2D(curGroup.ParentGUID);
                if (upGroupObj != null)
                {
                    // Once re-parented, the coordinates below are read as local to the parent
                    // group and not to the anchor.
                    curGroupObj.transform.parent = upGroupObj.transform;
                    string[] cooriniatCurrent = curGroup.coordinate.Split('_');
                    float xValue = 0;
                    float yValue = 0;
                    float zValue = -6;
                    // Parsing is lenient here. Empty parts become 0, a missing third part keeps
                    // -6, and fewer than two parts give (0, 0, -6).
                    if (cooriniatCurrent.Length >= 2)
                    {
                        if (cooriniatCurrent[0] != null && cooriniatCurrent[0] != string.Empty)
                        {
                            xValue = float.Parse(cooriniatCurrent[0]);
                        }
                        if (cooriniatCurrent[1] != null && cooriniatCurrent[1] != string.Empty)
                        {
                            yValue = float.Parse(cooriniatCurrent[1]);
                        }
                        if (cooriniatCurrent.Length == 3)
                        {
                            if (cooriniatCurrent[2] != null && cooriniatCurrent[2] != string.Empty)
                            {
                                zValue = float.Parse(cooriniatCurrent[2]);
                            }
                        }
                    }
                    curGroupObj.transform.localPosition = new Vector3(
                        xValue,
                        yValue,
                        zValue);
                    // The scale is reset before MirrorOverturn, which replaces the flip that
                    // addGroupParentObjIn2D applied through scale.
                    curGroupObj.transform.localScale = new Vector3(1, 1, 1);
                    curGroupObj.transform.localEulerAngles = new Vector3(0, 0, (float)curGroup.angel);
                    ChangeProduct.Instance.MirrorOverturn(curGroup.FlipStatus, curGroupObj, false, true);
                }
            }
        }
    }

    /// <summary>
    /// 修改 在之前的基础上
    /// 创建组并创建子节点列表中的组
    /// </summary>
    /// <param name="addGroup"></param>
    public void createGroupAndSubGroupsNodeObjIn3D(List<HouseGroupProduct> addGroup)
    {
        shareMethods.AddDiagnosisLogStrMessage("createGroupAndSubGroupsNodeObjIn3D");
        // These are the same two passes as the 2D version, using 3D nodes under the furniture
        // panel.
        for (int i = 0; i < addGroup.Count; i++)
        {
            shareMethods.addGroupParentNodeIn3D(addGroup[i]);
        }
        for (int i = 0; i < addGroup.Count; i++)
        {
            HouseGroupProduct curGroup = addGroup[i];
            if (curGroup.ParentGUID != null && curGroup.ParentGUID != string.Empty && curGroup.ParentGUID.Length > 5)
            {
                GameObject curGroupObj = shareMethods.getGroupNodeObjIn3D(curGroup.GUID);
                //添加创建组父节点功能
                if (shareMethods.getGroupNodeObjIn3D(curGroup.ParentGUID) == null)
                {
                    HouseGroupProduct tempGroup = shareMethods.GetHouseGroupProductByGUID(curGroup.ParentGUID);
                    shareMethods.addGroupParentNodeIn3D(tempGroup);
                }
                GameObject upGroupObj = shareMethods.getGroupNodeObjIn3D(curGroup.ParentGUID);
                if (upGroupObj != null)
                {
                    curGroupObj.transform.parent = upGroupObj.transform;
                    string[] cooriniatCurrent = curGroup.coordinate.Split('_');
                    // Coordinates are parsed strictly here, so a missing or empty part throws. The
                    // conversion is the same as in addGroupParentNodeIn3D, but relative to the
                    // parent group node.
                    curGroupObj.transform.localPosition = new Vector3(float.Parse(cooriniatCurrent[0]) / exceptNum, 0, float.Parse(cooriniatCurrent[1]) / exceptNum);
                    curGroupObj.transform.localEulerAngles = new Vector3(0, -(float)curGroup.angel, 0);
                    curGroupObj.transform.localScale = new Vector3(1, 1, 1);
                    ChangeProduct.Instance.MirrorOverturn(curGroup.FlipStatus, curGroupObj, true, true);
                }
            }
        }
    }

    // ------------------------------------------创建组的围绕摆放商品-----------------------------------------------

    /// <summary>
    /// 1_添加环绕对象
    /// </summary>
    /// <param name="changeObj">要修改的环绕对象，为空时新建</param>
    /// <param name="mainPro">主商品 </param>
    /// <param name="aroundD3Pro">环绕3D商品</param>
    /// <param name="aroundType">环绕类型</param>
    /// <param name="aroundNum">环绕商品数量</param>
    /// <param name="aroundProSpace">环绕商品与主商品距离</param>
    /// <param name="mainProSpace">主商品距离</param>
    /// <param name="subProGUIDs">环绕商品GUID</param>
    /// <param name="length">主商品长度</param>
    /// <param name="width">主商品宽度</param>
    /// <returns>HouseProAround</returns>
    public HouseProAround AddOrChangeProAround(HouseProAround changeObj, RoomProductDto mainPro, Products aroundD3Pro, int aroundType, int aroundNum, double aroundProSpace, double mainProSpace, string subProGUIDs, int length, int width)
    {
        shareMethods.AddDiagnosisLogStrMessage("AddOrChangeProAround");
        HouseProAround houseAround = null;
        // A new record gets a fresh GUID and an AroundRadian of 0. A record that is being changed
        // keeps its GUID and radian while every other field is overwritten.
        if (changeObj == null)
        {
            houseAround = new HouseProAround();
            houseAround.GUID = System.Guid.NewGuid().ToString();
            houseAround.AroundRadian = 0;
        }
        else
        {
            houseAround = changeObj;
        }

        houseAround.MainProductGUID = mainPro.gUID;
        houseAround.MainProductID = mainPro.productID;
        houseAround.AroundType = aroundType.ToString();

        houseAround.AroundProNum = aroundNum;
        houseAround.AroundProID = aroundD3Pro.ID;
        houseAround.AroundProSpace = aroundProSpace;
        houseAround.MainProSpace = mainProSpace;
        houseAround.SubProGUIDs = subProGUIDs;
        // Saving always clears the delete flag, so changing a deleted record makes it live again.
        houseAround.DeleteStatus = 0;
        string[] mainProCoordinate = mainPro.coordinate.Split('_');
        // The main product position is taken from the first two parts of its "x_y" coordinate.
        houseAround.MainProX = Convert.ToDouble(mainProCoordinate[0]);
        houseAround.MainProY = Convert.ToDouble(mainProCoordinate[1]);
        houseAround.MainProLength = length;
        houseAround.MainProWidth = width;
        // Only a newly created record is appended, because a changed record is already in the
        // list.
        if (changeObj == null)
        {
            currentProgramData.proAroundList.Add(houseAround);
        }
        return houseAround;
    }

    /// <summary>
    /// 2_删除环绕商品数据对象
    /// </summary>
    /// <param name="delGUID"></param>
    public void DeleteProAround(string delGUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("DeleteProAround");
        // Only the first record with this GUID is flagged, and an unknown GUID does nothing.
        foreach (HouseProAround pro in currentProgramData.proAroundList)
        {
            if (pro.GUID == delGUID)
            {
                pro.DeleteStatus = 1;
                break;
            }
        }
    }

    /// <summary>
    /// 3_是否为环绕类中可添加的商品
    /// </summary>
    /// <param name="cProduct"></param>
    /// <returns></returns>
    public bool isproAroundProdut(RoomProductDto cProduct)
    {
        shareMethods.AddDiagnosisLogStrMessage("isproAroundProdut");
        bool isTrue = true;
        //非环绕家具类型不被添加
        Products proTemp = CSencesController.Instance.fnGetProducts(cProduct.productID);
        // Both conditions must pass: the product's sort is the around-table type, and the product
        // belongs to no live group.
        if (proTemp.proSort != ProduceSortList.defaultHuanRaoZhuo)
        {
            isTrue = false;
        }
        HouseGroupProduct groupData = null;
        HouseGroupProduct level1Group = null;
        // The group check runs even when the sort check has already failed.
        shareMethods.GetProductInGroupAndLevel1Group(cProduct.gUID, out groupData, out level1Group);
        if (groupData != null || level1Group != null)
        {
            isTrue = false;
        }
        return isTrue;
    }

    /// <summary>
    /// 得到该家具是否是环绕的商品，是的话得到该商品的角度
    /// </summary>
    /// <param name="product"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public bool isAroundProductByData(RoomProductDto product, out double angle)
    {
        shareMethods.AddDiagnosisLogStrMessage("isAroundProductByData");
        angle = 0;
        bool isAround = false;
        if (currentProgramData.proAroundList != null && currentProgramData.proAroundList.Count > 0)
        {
            for (int i = 0; i < currentProgramData.proAroundList.Count; i++)
            {
                if (currentProgramData.proAroundList[i].DeleteStatus == 1)
                {
                    continue;
                }
                // SubProGUIDs is matched by substring. The loop does not break, so the angle comes
                // from the last live matching record, and it is set even when isAround ends up
                // false.
                if (currentProgramData.proAroundList[i].SubProGUIDs.Contains(product.gUID))
                {
                    angle = currentProgramData.proAroundList[i].AroundRadian;
                    HouseGroupProduct groupData = null;
                    HouseGroupProduct level1Group = null;
                    GetProductInGroupAndLevel1Group(product.gUID, out groupData, out level1Group);
                    // The product counts as around-placed only when the group holding it is its
                    // own level-1 group, meaning a top-level group with key "_".
                    if (groupData != null && level1Group != null && groupData.GUID == level1Group.GUID)
                    {
                        isAround = true;
                    }
                }
            }
        }
        return isAround;
    }

    /// <summary>
    /// 根据环绕商品的GUID得到环绕商品的实体
    /// </summary>
    /// <param name="cGUID"></param>
    /// <returns></returns>
    public HouseProAround getHouseAroundByGUID(string cGUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("getHouseAroundByGUID");
        HouseProAround houseAround = null;
        // The loop scans the whole list with no break and no delete filter, so the last match
        // wins, and deleted records are returned too.
        for (int i = 0; i < currentProgramData.proAroundList.Count; i++)
        {
            if (currentProgramData.proAroundList[i].GUID == cGUID)
            {
                houseAround = currentProgramData.proAroundList[i];
            }
        }
        return houseAround;
    }

    /// <summary>
    /// 创建组的时候更换主商品
    /// </summary>
    /// <param name="_group"></param>
    public void setHouseAroundMainPro(HouseGroupProduct _group)
    {
        shareMethods.AddDiagnosisLogStrMessage("setHouseAroundMainPro");
        GameObject groupObj = getGroupNodeObjIn2D(_group.GUID);
        HouseProAround tempAround = null;
        foreach (HouseProAround pro in currentProgramData.proAroundList)
        {
            if (pro.DeleteStatus == 1)
            {
                continue;
            }
            // This uses the same exact string match as deleteGroup. The record's SubProGUIDs must
            // equal the group's Products string.
            if (pro.SubProGUIDs == _group.Products)
            {
                tempAround = pro;
                break;
            }
        }
        if (tempAround != null && groupObj != null)
        {
            // The center point must be a direct child of the 2D group node named
            // "MainProCenterPoint", or this line throws.
            GameObject tempPoint = groupObj.transform.Find("MainProCenterPoint").gameObject;
            Transform partentTransform = tempPoint.transform.parent;
            // Setting transform.parent keeps the world position. Re-parenting to the anchor
            // therefore makes localPosition the point's position in anchor space, and the original
            // parent is then restored.
            tempPoint.transform.parent = GlobalObject.houseAnchor.transform;
            tempAround.MainProX = tempPoint.transform.localPosition.x;
            tempAround.MainProY = tempPoint.transform.localPosition.y;
            tempPoint.transform.parent = partentTransform;
        }
    }

    #region  多边形
    public Vector2 getCenterByPoints(List<Vector2> _boPointsVec)
    {
        shareMethods.AddDiagnosisLogStrMessage("getCenterByPoints");
        Vector2 centerVec;
        centerVec = new Vector2();

        // This is the plain mean of the points, not an area centroid. For example, (0,0), (4,0)
        // and (4,2) give (8/3, 2/3). An empty list divides zero by zero and gives NaN components.
        for (int i = 0; i < _boPointsVec.Count; i++)
        {
            centerVec += _boPointsVec[i];
        }
        return centerVec / _boPointsVec.Count;
    }
    #endregion

    /// <summary>
    /// 取消2D中所有房间点的选中状态
    /// </summary>
    /// <param name="isShow"></param>
    public static void showOrHidden2DRoomPoint(bool isShow)
    {
        shareMethods.AddDiagnosisLogStrMessage("showOrHidden2DRoomPoint");
        // Deleted or null points are skipped. Every remaining point is set to unselected through
        // DrawHouseImage.
        foreach (RoomPointDto cRoomPoint in currentProgramData.PointList)
        {
            if (cRoomPoint == null || cRoomPoint.DeleteStatus == 1)
            {
                continue;
            }
            GameObject pointObj = GetPointGObj(cRoomPoint);

            DrawHouseImage.current.setPointSelectedStatus(pointObj, false);
        }
    }

    // ------------------------------------------设计师操作组-----------------------------------------------
    public static void CheckZuHeBtnShowOrHidden()
    {
        shareMethods.AddLogStrMessage("CheckZuHeBtnShowOrHidden begin");
        bool isHaveZuHe = true;
        // The count here includes deleted entries. The real filtering happens in the loop below.
        if (currentProgramData.RoomProductDtoList.Count <= 1)
        {
            isHaveZuHe = false;
        }
        else
        {
            List<string> roomCategoryIDs = CSencesController.Instance.fnGetCategoryIDsByProperties("墙壁");
            int proInRoomNum = 0;
            int expRoomNum = 0;
            foreach (RoomProductDto roomPro in currentProgramData.RoomProductDtoList)
            {
                if (roomPro.DeleteStatus == 1)
                {
                    continue;
                }
                proInRoomNum++;
                // Products in the categories returned for the given property, or in the four
                // listed category IDs, count as present but not toward expRoomNum. Adding the
                // empty string turns the numeric ID into text so it can be compared with the ID
                // list.
                if (roomCategoryIDs.Contains(roomPro.categoryID + string.Empty) || roomPro.categoryID == 3305 || roomPro.categoryID == 7333 || roomPro.categoryID == 10110 || roomPro.categoryID == 7396)
                {
                }
                else
                {
                    expRoomNum++;
                }
            }
            // The button is shown only when at least two live products exist and at least two of
            // them are outside the excluded categories. For example, three live products with two
            // excluded leave expRoomNum at 1, which hides the button.
            if (proInRoomNum <= 1 || expRoomNum <= 1)
            {
                isHaveZuHe = false;
            }
        }
        CSencesController.Instance.fnSetZuHeBtnShowOrHidden(isHaveZuHe);
        shareMethods.AddLogStrMessage("CheckZuHeBtnShowOrHidden end");
    }

    /// <summary>
    /// 如果设计师修改了方案的数据，则标记需要重新写入本地
    /// </summary>
    public void writeCurHouseLayoutData()
    {
        shareMethods.AddDiagnosisLogStrMessage("writeCurHouseLayoutData");
        if (currentProgramData != null)
        {
            // Only the isWriteData flag is set here. No data is written by this method, and
            // nothing is flagged when no program data is loaded.
            isWriteData = true;
        }
    }
}
