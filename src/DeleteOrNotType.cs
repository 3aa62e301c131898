/// <summary>
/// DeleteStatus values written for new points, walls and rooms.
/// </summary>
public enum DeleteOrNotType
{
    DeleteNot = 0,
    DeleteYes = 1
}
