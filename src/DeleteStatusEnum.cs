/// <summary>
/// DeleteStatus value of a deleted door, window, room or wall record.
/// </summary>
public enum DeleteStatusEnum
{
    Delete = 1
}
