/// <summary>
/// Values of the DisplayType of a product's price options and option details.
/// </summary>
public class PriceOptionDto
{
    /// <summary>
    /// The option is shown as text; any other value shows it as an image.
    /// </summary>
    public const int PriceOptionDtoText = 0;
}
