/*
 * Fills one price detail entry: a bold text row for each value parsed from the product
 * description, a final red price row, and a set of fixed labels. SetPriceDetail stores the unit
 * before data reaches PriceData, because the setter reads the stored unit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PriceDetailNode : MonoBehaviour
{
    public Transform detailParent;
    public GameObject txtPrefab;
    public Text mMaterialDesTxt;
    public Text mCodeTxt;
    public Text mUnitTxt;
    public Text mVolumeTxt;
    public Text mNumberUnitTxt;
    public Text mKgTxt;
    string unit;
    void Awake()
    {
        // The prefab is hidden so that only its clones, which are activated when made, are shown.
        txtPrefab.SetActive(false);
    }
    public void SetPriceDetail(ServiceResponseProductPriceData data, string unit)
    {
        DestroyTxtParentChild();
        this.unit = unit;
        // Null data leaves only the cleared rows; the fixed labels keep their old text.
        if (data == null)
        {
            return;
        }
        GameObject go = null;
        string des = data.Description;
        string[] destring = des.Split(' ');
        // The description is split on spaces and the last piece is skipped. Each other piece shows
        // its text after the first colon, or the whole piece if it has none: "A:1 B:2 C" gives
        // rows " 1" and " 2".
        for (int i = 0; i < destring.Length-1; i++)
        {
            int indexOf= destring[i].IndexOf(":");
           string detailValue= destring[i].Remove(0,indexOf+1);
            go = GameObject.Instantiate(txtPrefab);
            go.transform.SetParent(detailParent, true);
            go.gameObject.SetActive(true);
            go.transform.localScale = Vector3.one;
            go.GetComponent<Text>().text = string.Format(" {0}",detailValue);
            go.GetComponent<Text>().fontStyle = FontStyle.Bold;
        }
        go = GameObject.Instantiate(txtPrefab);
        go.transform.SetParent(detailParent,true);
        go.gameObject.SetActive(true);
        go.transform.localScale = Vector3.one;
        go.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
        // F2 gives two decimals, so 12.5 shows as 12.50.
        go.GetComponent<Text>().text = string.Format( "<color=red>￥:{0:F2}</color>  ",data.FinallyPrice);
        go.GetComponent<Text>().fontStyle = FontStyle.Bold;
        PriceData = data;
    }
    ServiceResponseProductPriceData PriceData
    {
        set
        {
            mMaterialDesTxt.text = string.Format(" {0}",value.MaterialDescription);
            mCodeTxt.text = string.Format(" {0}",value.ProductCode);
            mUnitTxt.text = string.Format(" {0}",unit);
            mVolumeTxt.text= string.Format(" {0}", value.VolumeCubicMeter);
            mNumberUnitTxt.text= string.Format(" {0}", value.PackageCount);
            mKgTxt.text= string.Format(" {0}", value.WeightKG);
        }
    }

    void DestroyTxtParentChild()
    {
        // Counts down only to 1, so the first child of detailParent is always kept.
        for (int i = detailParent.childCount-1; i>=1; i--)
        {
            GameObject.DestroyObject(detailParent.GetChild(i).gameObject);
        }
    }
}
