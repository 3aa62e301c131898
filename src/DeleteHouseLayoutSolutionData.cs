/// <summary>
/// 户型库-删除户型数据
/// </summary>
public class DeleteHouseLayoutSolutionRequestData
{
    /// <summary>
    /// GUID names the design to delete. CustomerID and ClientOSType are sent alongside it as plain
    /// ints, and unset values go out as 0.
    /// </summary>
    public DeleteHouseLayoutSolutionRequestData()
    {

    }

    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 户型编号
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 客户端类型
    /// </summary>
    public int ClientOSType { get; set; }
}

/// <summary>
/// 户型库-删除户型数据
/// </summary>
public class DeleteHouseLayoutSolutionReponseResultData : defaultData
{
    /// <summary>
    /// Result stays null when the service returns no body, so check it before reading DeleteGUID.
    /// </summary>
    public DeleteHouseLayoutSolutionReponseResultData()
    {

    }

    public DeleteHouseLayoutSolutionRepnseData Result { get; set; }
}

/// <summary>
/// 户型库-删除户型数据
/// </summary>
public class DeleteHouseLayoutSolutionRepnseData
{
    /// <summary>
    /// The class name is spelled "Repnse". Renaming the class does not affect JSON binding, but
    /// every reference to it would have to change.
    /// </summary>
    public DeleteHouseLayoutSolutionRepnseData()
    {

    }

    /// <summary>
    /// 删除的方案GUID
    /// </summary>
    public string DeleteGUID { get; set; }
}
