/// <summary>
/// Values of FurnitureInfo3D.myType (an int): 0 furniture, 1 door, 2 window, 3 hole.
/// </summary>
public static class FurnitureInfoType
{
    public const int Furniture = 0;
    public const int Door = 1;
    public const int Window = 2;
    public const int Hole = 3;
}
