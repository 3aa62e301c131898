using System.Collections.Generic;

/// <summary>
/// Parameter bundle for opening or restoring a plan. The int fields are codes whose meanings are
/// listed in the comments on each field, so a new code must be matched wherever these fields are
/// read.
/// </summary>
public class PlayU3DData
{
    /// <summary>
    /// 是否从c端来
    /// </summary>
    /// <value>The is from c.</value>
    public int IsFromC { get; set; }
    /// <summary>
    /// The numeric solution id and the raw plan data travel together. Which one the receiver uses
    /// first is decided outside this class.
    /// </summary>
    public int houseLayoutSolutionID { get; set; }
    public string houseLayoutSolutionData { get; set; }

    public int ProviderVersion { get; set; }

    public string RoomGUID { get; set; }
    /// <summary>
    /// c端用户1和工长0和设计师2
    /// </summary>
    /// <value>The room style.</value>
    public int RoomStyle { get; set; }
    /// <summary>
    /// （客厅3,4室2...）
    /// </summary>
    /// <value>The type of the room.</value>
    public int RoomType { get; set; }
    /// <summary>
    /// 是否从timelinemainManger跳转过去的，
    /// </summary>
    /// <value><c>true</c> if this <see cref="PlayU3DData"/> is open diagnosis; otherwise, <c>false</c>.</value>
    public bool isOpenDiagnosis { get; set; }
    /// <summary>
    /// 这里的目的是为了保存当前时间线
    /// </summary>
    /// <value>The name of the diagnosis folder.</value>
    public string diagnosisFolderName { get; set; }
    /// <summary>
    /// Carried as an opaque string. Nothing here parses or checks its contents.
    /// </summary>
    public string UserCompanyRange { get; set; }

    /// <summary>
    /// 是否从回收站还原到我的-方案里
    /// </summary>
    /// <value><c>true</c> if this instance is restore; otherwise, <c>false</c>.</value>
    public bool IsRestore { get; set; }

    /// <summary>
    /// 方案名称，方便后期查看
    /// </summary>
    /// <value>The name of the house layout solution.</value>
    public string HouseLayoutSolutionName { get; set; }

    /// <summary>
    /// Kept alongside RoomGUID so that the client side and the room side can each be identified
    /// separately.
    /// </summary>
    public string ClientGUID { get; set; }

    public string DesignInfoDataJson { get; set; }
}
/// <summary>
/// Layout as delivered by a scan. Points are referenced by gUID from the wall lists, so a wall
/// whose BeginPointGUID or EndPointGUID has no matching entry in PointList points to nothing.
/// </summary>
public class ScanningDtoV2
{
    /// <summary>
    /// /// ppm 距离比例
    /// </summary>
    /// <value>The rulerper pixel.</value>
    public float defaultRulerperPixel;
    /// <summary>
    /// Kept next to defaultRulerperPixel, so a scale change can be measured against the value the
    /// scan started with.
    /// </summary>
    public float rulerperPixel;
    public List<ScanningPointDtoV2> PointList;
    public List<ScanningWallDtoV2> WallList;
    /// <summary>
    /// Doors and windows reuse the wall shape and are told apart by Type, not by a separate class.
    /// </summary>
    public List<ScanningWallDtoV2> DoorWindowList;
}
public class ScanningPointDtoV2
{
    public string gUID { get; set; }
    /// <summary>
    /// Coordinates are double here. Copying them into a Vector2 narrows them to float.
    /// </summary>
    public double x { get; set; }

    public double y { get; set; }
    public int deleteStatus { get; set; }//0正常显示。1替换点删除2替换线段（线段也能吸附）
}
public class ScanningWallDtoV2
{
    public string BeginPointGUID { get; set; }

    public string EndPointGUID { get; set; }

    public string Type { get; set; }//墙 门 窗

    /// <summary>
    /// Only read when Type marks a structural wall. For other types the value is carried but has no
    /// effect.
    /// </summary>
    public string CornerPointGUID { get; set; }//当type是0结构墙：写弧形/组合拐角 这2个值才能生效
                                               //0结构墙，1纯着色面

    //根据Type的类型，P3到P6数据结构也不一样，用途也不一样，具体请看表用哪些数据
    /*
     P3，P4：虚拟laser外部X，Y（米）

        P5；虚拟laser内部Y（米）

        P5，P6：当类型为23,24时：室外地形的宽，深

       P6;当类型为22时。室外连接室外的墙长
       （0.5插入点沿X轴镜象复本） //天花线也使用P5，P6。不是封闭点坐标，是wall的高
       */
    public string P3 { get; set; }
    /// <summary>
    /// P3 to P6 are strings whose meaning changes with Type, so a reader must check Type before
    /// parsing them as numbers.
    /// </summary>
    public string P4 { get; set; }
    public string P5 { get; set; }
    public string P6 { get; set; }
    //地平面不处理。
}
