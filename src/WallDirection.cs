/// <summary>
/// Direction of a wall drawn in 2D (CustomerHouseTypeModeManager.direction); the program names
/// none of its values.
/// </summary>
public enum WallDirection
{
}
