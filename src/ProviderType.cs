/// <summary>
/// Values of HouseLayoutSolutionDto.ProviderType: Production (2) is the measured drawing, whose
/// rooms stay grey until they are set.
/// </summary>
public enum ProviderType
{
    Production = 2
}
