using System.Collections.Generic;

/// <summary>
/// 获取AI房间类型请求数据
/// </summary>
public class AIRoomTypeRequestData
{
    /// <summary>
    /// Spelled as in GetAIRoomsRequestData.
    /// </summary>
    public int CutomerID { get; set; }
}

/// <summary>
/// 获取AI房间类型返回数据
/// </summary>
public class AIRoomTypeReponseResultData : defaultData
{
    public List<AIRoomTypeData> Result { get; set; }
}

/// <summary>
/// AI房间类型
/// </summary>
public class AIRoomTypeData
{
    /// <summary>
    /// Sent back as GetAIRoomsRequestData.RoomType.
    /// </summary>
    public int RoomType { get; set; }

    public string Description { get; set; }
}
