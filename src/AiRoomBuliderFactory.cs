/*
 * Chooses a room builder from the room's type code. Each branch passes the same five arguments to
 * a different AIRoomBuilderBase subclass, and any code with no match gives null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class AiRoomBuliderFactory
{
    /// <summary>
    /// Empty constructor; getBuilder is static, so no instance is needed to call it.
    /// </summary>
    public AiRoomBuliderFactory()
    {
    }
    /// <summary>
    /// 房间建造
    /// </summary>
    public static AIRoomBuilderBase getBuilder(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        // Compares the exact string romeTypeCode, so "100" and "106" both yield the bedroom
        // builder. A null addRoomDto throws here.
        if (addRoomDto.romeTypeCode == "100"
            || addRoomDto.romeTypeCode == "106")
        {
            return new AIRoomBedroom(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "101"
            || addRoomDto.romeTypeCode == "110")
        {
            return new AIRoomLivingroom(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "102") // 餐厅
        {
            return new AIRoomRestaurant(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "115") // 儿童房
        {
            return new AIRoomChildren(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "700") // 总裁办
        {
            return new AIRoomBoss(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "704") // 会议室
        {
            return new AIRoomMeeting(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else
        {
            // Any unlisted or null type code lands here, so callers must check for null before
            // building.
            return null;
        }
    }
}
