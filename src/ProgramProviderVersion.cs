/// <summary>
/// Values of HouseLayoutSolutionDto.ProviderVersion: 1 for the simple version (new and mobile
/// houses), 2 for rooms made by type or by the accurate drawing.
/// </summary>
public enum ProgramProviderVersion
{
    极简版 = 1
}
