/*
 * Pairs a direction, a distance and a selected GUID with an initially empty list of DistanceLine
 * entries, each holding a GUID, an ID and an image URL.
 */
using System.Collections.Generic;

//尺寸线
public class DistanceLineData
{
    public int Direction { get; set; }
    public double Distance { get; set; }
    public List<DistanceLine> LineData = new List<DistanceLine>();
    public string SelectGUID { get; set; }
}

public class DistanceLine
{
    public string GUID { get; set; }
    public string ID { get; set; }
    public string SamllImageUrl { get; set; }
}
