using System;
using System.Collections.Generic;

/// <summary>
/// Provinces, their cities and each city's areas, read with JsonUtility (public fields, keys as
/// named here).
/// </summary>
[Serializable]
public class ProviceList
{
    public List<Provice> inforList;
}

/// <summary>
/// 省
/// </summary>
[Serializable]
public class Provice
{
    public string name;

    public List<City> city;
}

/// <summary>
/// 市
/// </summary>
[Serializable]
public class City
{
    public string name;

    /// <summary>
    /// 区
    /// </summary>
    public List<string> area;
}
