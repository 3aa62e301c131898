/*
 * Runs a cascading province and city picker over the nested dictionary held by
 * RoomStyleAndType.Instance. Init must run first: it hooks the callbacks and fills the province
 * selector with the top-level keys. Choosing a province stores its name and refills the city
 * selector with that province's keys. Choosing a city stores its name, and LocalPos joins both
 * names as "province-city".
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionSelector : MonoBehaviour {

    Dictionary<string, Dictionary<string, List<string>>> dic
    {
        get
        {
            return RoomStyleAndType.Instance.proviceDic;
        }
    }
    public ProvicialSelector provice;
	public ProvicialSelector city;
	public ProvicialSelector country;

    string ProvinceName
    { get; set; }

    string CityName
    { get; set; }

    string CountryName
    { get; set; }

    public void Init()
    {
        provice.CallBack += ProvinceCallBack;
        city.CallBack += CityCallBack;       
        provice.Init(RefreshProvince);
    }

    public void BackPos()
    {
        provice.Init(RefreshProvince);
    }

    public void SetSelectPos(string localPos)
    {
        // Needs at least two parts split on '-', otherwise nothing changes. A part that contains 市
        // anywhere (or 省, for the province) loses its last character before it is passed to the
        // selector.
        string[] posArry = localPos.Split(new char[] { '-' });
        if (posArry.Length>1)
        {
            string provinceNme = posArry[0];
            if ( provinceNme.Contains("市") || provinceNme.Contains("省"))
            {
                provinceNme = provinceNme.Remove(provinceNme.Length-1);
            }
            string cityNme = posArry[1];
            if (cityNme.Contains("市"))
            {
                cityNme = cityNme.Remove(cityNme.Length - 1);
            }
            provice.SetCurrentPos(provinceNme);
            city.SetCurrentPos(cityNme);
        }

    }

    public string LocalPos
    {
        get
        {
            return string.Format("{0}-{1}", ProvinceName, CityName);
        }
    }

    void ProvinceCallBack(string  name)
    {
        ProvinceName = name;
        // The indexer throws if the name is not a province key.
        city.Init(RefreshCity(ProvinceName));       
    }

    void CityCallBack(string name)
    {
        CityName = name;
    }

    void CountryCallBack(string name)
    {
        CountryName = name;
    }

    void Start () {
	}

	List<string> RefreshProvince {
		get{
            List<string> proviceArry = new List<string>();
            foreach (var index in dic.Keys)
            {
                proviceArry.Add(index);
            }
            return proviceArry;
		}
	}


    List<string> RefreshCity(string key)
    {
        List<string> cityList = new List<string>();
        {
            var cityArry = dic[key];
            foreach (var index in cityArry)
            {
                cityList.Add(index.Key);
            }
        }
        return cityList;
    }

    List<string> RefreshCountry(string provice,string city)
    {
        // Returns the stored inner list itself, so changes made by the caller alter the shared
        // dictionary.
        var cityList = dic[provice][city];
        return cityList;
    }

    void OnDestroy()
    {
        provice.CallBack -= ProvinceCallBack;
        city.CallBack -= CityCallBack;
        country.CallBack -= CountryCallBack;
    }
}
