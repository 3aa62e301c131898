/// <summary>
/// Wall-mark kinds that the program adds to the engine's WallMarkType; cast to WallMarkType, so the
/// values lie beyond the engine's own.
/// </summary>
public enum ExpandWallMarkType
{
    Niche3D = 1000
}
