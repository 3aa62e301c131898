/// <summary>
/// Opening of a custom furniture piece, the argument of CustomerFurnitureController.GetNewMovePointPrefab; the base hooks ignore it and no caller reads its members.
/// </summary>
public class Hole
{
}
