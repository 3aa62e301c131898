/*
 * Maps product sort values to the surface they belong on, in both directions. checkType answers
 * whether a sort may be placed on a surface named by a tag, with a second tag used when the first
 * is "furniture". getTag gives the surface tag for a sort, which FurnitureInfo3D.parentTag uses.
 * Both are stateless chains of comparisons, so the lists must be edited together when a sort moves
 * between surfaces. Tags are compared in lower case, and "celling" is spelled that way in both
 * methods.
 */
using UnityEngine;

/// <summary>
/// 一切类型设置的管理类
/// </summary>
public class TypeManager
{
    /// <summary>
    /// 一切类型设置总管理
    /// </summary>
    /// <param name="typeParms"></param>
    /// <param name="tag"></param>
    /// <param name="tag2"></param>
    /// <returns></returns>
    public static bool checkType(ProduceSortList typeParms, string tag, string tag2 = "")
    {
        // Lower-casing lets callers pass Unity tags such as "Wall" or "Floor". tag must not be
        // null, while tag2 defaults to an empty string.
        tag = tag.ToLower();
        tag2 = tag2.ToLower();
        // wall, wallparent, customimage and yaoxianfenqu share one list. Example:
        // checkType(defaultChuangLianID, "Wall") gives true, but with "Floor" it gives false.
        if (tag == "wall" || tag == "wallparent" || tag == "customimage" || tag=="yaoxianfenqu")
        {
            if (typeParms == ProduceSortList.default3DWallParentID ||
                typeParms == ProduceSortList.defaultWallDengID ||
                typeParms == ProduceSortList.defaultGuaHuaID ||
                typeParms == ProduceSortList.defaultQiangZhiID ||
                typeParms == ProduceSortList.defaultQiangZhuanID ||
                typeParms == ProduceSortList.defaultMenID ||
                typeParms == ProduceSortList.defaultChuangID ||
                typeParms == ProduceSortList.defaultChuangLianID ||
                typeParms == ProduceSortList.defaultLuoDiChuangID ||
                typeParms == ProduceSortList.defultYangTai ||
                typeParms == ProduceSortList.defaultWallHole ||
                typeParms == ProduceSortList.defaultZhengQiang ||
                typeParms == ProduceSortList.defaultZaoXinQiang ||
                typeParms == ProduceSortList.defaultJiaYing ||
                typeParms == ProduceSortList.defaultTiJiaoXian ||
                typeParms == ProduceSortList.defaultDingXian ||
                typeParms == ProduceSortList.defaultYaoXian ||
                typeParms == ProduceSortList.defaultShiGaoXian ||
                typeParms == ProduceSortList.defaultShiGaoXian ||
                typeParms == ProduceSortList.defaultGuiZaoNiSuCai ||
                typeParms == ProduceSortList.defaultGuiZaoNiChanPin)
            {
                return true;
            }
            return false;
        }
        else if (tag == "sgxfloor")
        {
            // Only defaultQiangZhiID and defaultQiangZhuanID pass for an sgxfloor surface.
            if (typeParms == ProduceSortList.defaultQiangZhiID ||
                typeParms == ProduceSortList.defaultQiangZhuanID)
            {
                return true;
            }
            return false;
        }
        else if (tag == "floor" || tag == "bodaxianfenqu")
        {
            // defaultZhengQiang appears in the wall, floor and celling lists, so it passes on all
            // three surfaces, while getTag maps it to "wall".
            if (typeParms == ProduceSortList.defaultShiPinID ||
                typeParms == ProduceSortList.defaultDiBanID ||
                typeParms == ProduceSortList.defaultDiZhuanID ||
                typeParms == ProduceSortList.defaultTaiDengID ||
                typeParms == ProduceSortList.defaultLuoDiDengID ||
                typeParms == ProduceSortList.defaultDiDengID ||
                typeParms == ProduceSortList.defaultDiTanID ||
                typeParms == ProduceSortList.defaultPinHua ||
                typeParms == ProduceSortList.defaultBedID ||
                typeParms == ProduceSortList.defaultHuanRaoZhuo ||
                typeParms == ProduceSortList.defaultHuanRaoYi ||
                typeParms == ProduceSortList.defaultBeddingID ||
                typeParms == ProduceSortList.defaultCommon||
                typeParms == ProduceSortList.defaultBoDaXian || typeParms == ProduceSortList.defaultZhengQiang ||
                typeParms == ProduceSortList.defaultZhuZi)
            {
                return true;
            }
            return false;
        }
        else if (tag == "celling")
        {
            if (typeParms == ProduceSortList.defaultTianHuaBanID ||
                typeParms == ProduceSortList.defaultXiDingDengID ||
                typeParms == ProduceSortList.defaultDiaoDengID ||
                typeParms == ProduceSortList.defaultDiaoDing ||
                typeParms == ProduceSortList.defaultZhengQiang ||
                typeParms == ProduceSortList.defaultLiang ||
                typeParms == ProduceSortList.defaultDingQi ||
                typeParms == ProduceSortList.defaultKouBan)
            {
                return true;
            }
            return false;
        }
        else if(tag=="ceilingpartitionfloor")
        {
            // Only defaultDiaoDing passes for ceilingpartitionfloor.
            if(typeParms == ProduceSortList.defaultDiaoDing)
            {
                return true;
            }
            return false;
        }
        else if (tag == "furniture")
        {
            // For furniture the answer depends on tag2, and a tag2 not listed falls through to the
            // final false. Example: checkType(defaultShiPinID, "Furniture", "Floor") gives true,
            // and any other sort with those tags gives false.
            if (tag2 == "wall" || tag2 == "wallparent")
            {
                if (typeParms == ProduceSortList.default3DWallParentID ||
                    typeParms == ProduceSortList.defaultChuangLianID || typeParms == ProduceSortList.defaultWallDengID)
                {
                    return true;
                }
                return false;
            }
            else if (tag2 == "floor")
            {
                if (typeParms == ProduceSortList.defaultShiPinID)
                {
                    return true;
                }
                return false;
            }
            else if (tag2 == "celling")
            {
                if (typeParms == ProduceSortList.defaultTianHuaBanID ||
                    typeParms == ProduceSortList.defaultDiaoDengID || typeParms == ProduceSortList.defaultXiDingDengID)
                {
                    return true;
                }
                return false;
            }
        }
        else if (tag == "customimage" && tag2 == "customimage")
        {
            if (typeParms == ProduceSortList.default3DWallParentID ||
                    typeParms == ProduceSortList.defaultWallDengID)
            {
                return true;
            }
            return false;
        }
        // Any tag not named above gives false.
        return false;
    }

    /// <summary>
    /// 通过类型名称获取标签
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string getTag(ProduceSortList type)
    {

        // Checks run in order and the first match wins, so a sort listed in two groups would get
        // the earlier tag. Sorts here return wallparent, which checkType accepts through the same
        // list as wall.
        if (type == ProduceSortList.defaultMenID ||
            type == ProduceSortList.defaultChuangID ||
            type == ProduceSortList.defaultLuoDiChuangID ||
            type == ProduceSortList.defultYangTai || type==ProduceSortList.defaultWallHole)
        {
            return "wallparent";
        }

        if (type == ProduceSortList.defaultJiaYing || type == ProduceSortList.defaultQiangZhuanID ||
            type == ProduceSortList.defaultQiangZhiID ||
            type == ProduceSortList.defaultWallDengID
            || type == ProduceSortList.default3DWallParentID ||
            type == ProduceSortList.defaultGuaHuaID ||
            type == ProduceSortList.defaultChuangLianID || type == ProduceSortList.defaultZaoXinQiang || type==ProduceSortList.defaultZhengQiang ||
            type == ProduceSortList.defaultShiGaoXian || type==ProduceSortList.defaultGuiZaoNiChanPin || type== ProduceSortList.defaultGuiZaoNiSuCai)
        {
            return "wall";
        }

        if (type == ProduceSortList.defaultTaiDengID || type == ProduceSortList.defaultLuoDiDengID ||
            type == ProduceSortList.defaultDiDengID ||
            type == ProduceSortList.defaultPinHua ||
            type == ProduceSortList.defaultBedID ||
            type == ProduceSortList.defaultDiBanID || type == ProduceSortList.defaultDiZhuanID || type == ProduceSortList.defaultShiPinID
            || type == ProduceSortList.defaultDiTanID || type == ProduceSortList.defaultBeddingID
            || type == ProduceSortList.defaultHuanRaoZhuo || type == ProduceSortList.defaultHuanRaoYi
            || type == ProduceSortList.defaultCommon || type==ProduceSortList.defaultZhuZi)
        {
            return "floor";
        }

        if (type == ProduceSortList.defaultDiaoDengID || type == ProduceSortList.defaultDiaoDing
            || type == ProduceSortList.defaultTianHuaBanID || type == ProduceSortList.defaultLiang || type == ProduceSortList.defaultDingQi
             || type == ProduceSortList.defaultXiDingDengID || type == ProduceSortList.defaultKouBan)
        {
            return "celling";
        }

        // Any sort not listed defaults to "floor", the same answer FurnitureInfo3D.parentTag gives
        // a product (myType 0) without dtoParms.
        return "floor";
    }
}
