/// <summary>
/// Two small records: a GUID with a product ID, and a ConfID-keyed value.
/// </summary>
public class ClickSubTexture
{
    public string gUID { get; set; }

    public string productID { get; set; }
}

public class ExtraFiled
{
    public int ConfID { get; set; }

    public string Value { get; set; }
}
