/// <summary>
/// Values of HouseLayoutSolutionDto.ProviderType: Production (2) is the measured drawing, whose
/// rooms stay grey until they are set; customer (1) is set by the mobile room creation.
/// </summary>
public enum ProviderType
{
    customer = 1,
    Production = 2
}
