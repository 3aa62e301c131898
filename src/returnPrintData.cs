/*
 * Holds print output: soulutionGUID and GUID, two image URLs, and a product list whose entries
 * give a name, GuiGe, an image, a unit, a count, a price and a room.
 */
using System.Collections.Generic;

/// <summary>
///returnPrintData
/// </summary>
public class returnPrintData
{
    public string soulutionGUID { get; set; }
    public string GUID { get; set; }
    public string ImageUrl { get; set; }
    public string SmallImageUrl { get; set; }

    /// <summary>
    /// Created empty, so products can be added directly; the string properties above start null.
    /// </summary>
    public List<PrintDataproductlist> ProductList = new List<PrintDataproductlist>();
}

public class PrintDataproductlist
{
    public string ID { get; set; }
    public string Name { get; set; }
    public string GuiGe { get; set; }
    public string imageurl { get; set; }
    public string unit { get; set; }
    public int count { get; set; }
    public double price { get; set; }
    public string RoomGUID { get; set; }
    public string RoomName { get; set; }
    public string PriceID { get; set; }
}
