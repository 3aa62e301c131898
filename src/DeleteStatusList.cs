/// <summary>
/// Values of the DeleteStatus field of walls and room products.
/// </summary>
public enum DeleteStatusList
{
    UnDeleted = 0,
    Deleted = 1
}
