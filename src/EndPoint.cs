/// <summary>
/// End point of a custom furniture piece, the argument of CustomerFurnitureController's hooks; the base hooks ignore it and no caller reads its members.
/// </summary>
public class EndPoint
{
}
