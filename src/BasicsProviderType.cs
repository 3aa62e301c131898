/// <summary>
/// Values of HouseLayoutSolutionDto.basicsProviderType: 2 (Hourse) for houses whose rooms the
/// drawing engine builds, so their room records are not rebuilt from the 2D drawing; 1 for the
/// houses the mobile room creation makes, whose beams, columns, doors and windows stay.
/// </summary>
public enum BasicsProviderType
{
    欧派_0元 = 1,
    Hourse = 2
}
