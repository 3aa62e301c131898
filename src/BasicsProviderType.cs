/// <summary>
/// Values of HouseLayoutSolutionDto.basicsProviderType: 2 (Hourse) for houses whose rooms the
/// drawing engine builds, so their room records are not rebuilt from the 2D drawing.
/// </summary>
public enum BasicsProviderType
{
    Hourse = 2
}
