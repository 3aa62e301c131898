/// <summary>
/// Client information the host app hands over on iOS (CUserInterface.fnGetMobileClientInfo).
/// </summary>
public class ReturnMemerInfoData
{
    public int CustomerID { get; set; }

    public int DeviceType { get; set; }

    public int OSType { get; set; }

    public string Version { get; set; }

    public int InternalVersion { get; set; }

    /// <summary>
    /// Address of the web API the host app uses.
    /// </summary>
    public string APIUrl { get; set; }
}
