/// <summary>
/// Values of HouseLayoutSolutionDto.ProviderType: 2 is set for houses drawn with the accurate
/// (measured) drawing, whose walls the drawing model holds.
/// </summary>
public enum ProgramProviderType
{
    公版系统版 = 2
}
