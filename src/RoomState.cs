/// <summary>
/// DeleteStatus/State value of a removed waist line or custom image (删除).
/// </summary>
public enum RoomState
{
    shanChu = 1
}
