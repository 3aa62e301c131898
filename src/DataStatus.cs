/// <summary>
/// Values of the DeleteStatus field of the saved house data (1 marks a deleted record).
/// </summary>
public enum DataStatus
{
    Normal = 0,
    Deleted = 1
}
