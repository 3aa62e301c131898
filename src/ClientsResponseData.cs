/// <summary>
/// 业主响应数据结果
/// </summary>
public class ClientsResponseData
{

    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// Holds the same fields as ClientData, the shape sent when creating a client, plus a
    /// server-side ID, UpdatedOn and PartnerCode.
    /// </summary>
    public string Name { get; set; }

    public string GUID { get; set; }

    public string Category { get; set; }

    public string HouseName { get; set; }

    public string HouseAddress { get; set; }

    public string HouseType { get; set; }

    /// <summary>
    /// Area is a whole number of square meters, the same type ClientData sends.
    /// </summary>
    public int HouseAreaSquareMeter { get; set; }

    public string WeiXin { get; set; }

    public string PhoneNumber { get; set; }

    /// <summary>
    /// ReminderTime, CreatedOn and UpdatedOn are plain strings, so any date parsing is up to the
    /// caller.
    /// </summary>
    public string ReminderTime { get; set; }

    public string ReminderContent { get; set; }

    public string CreatedOn { get; set; }

    public string UpdatedOn { get; set; }

    public string Country { get; set; }

    public string Provience { get; set; }

    public string City { get; set; }

    public string ContactName { get; set; }

    public string PartnerCode { get; set; }
}
