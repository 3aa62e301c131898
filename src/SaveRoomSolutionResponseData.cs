/*
 * Describes the reply to saving a house solution: defaultData status fields wrap a result carrying
 * the solution ID, the uploaded file URLs and the user bound to the solution.
 */
using System.Collections.Generic;

/// <summary>
/// 云C端保存到服务器的响应重构类
/// </summary>
public class SaveRoomSolutionResponseData : defaultData
{
    /// <summary>
    /// 响应结果
    /// </summary>
    public SaveRoomSolutionResponseResultData Result { get; set; }
}

public class SaveRoomSolutionResponseResultData
{
    public List<SaveRoomSolutionFileUrlsData> UploadedFileUrls { get; set; }

    public SaveRoomSolutionUserData SolutionUser { get; set; }

    /// <summary>
    /// 方案ID
    /// </summary>
    public int SolutionID { get; set; }
}

public class SaveRoomSolutionFileUrlsData
{
    /// <summary>
    /// Each entry pairs a file key with the URL where that file can be fetched.
    /// </summary>
    public string Key { get; set; }

    public string Url { get; set; }
}

public class SaveRoomSolutionUserData
{
    /// <summary>
    /// 方案用户ID
    /// </summary>
    public int SolutionUserID { get; set; }

    /// <summary>
    /// 方案用户绑定的Client
    /// </summary>
    public string GUID { get; set; }
}
