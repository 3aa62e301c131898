/*
 * Collects a dealer's area. Opening with an identity starts a two-request location lookup that
 * fills the input with province and city, and the location button retries it. Confirming sends the
 * identity type first and the typed area only after that succeeds, then closes on success; the
 * close button returns to UltimateIdentityPanel.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class UltimateIdentityAddressPanel : UIView
{
    private const string preFix = "BG/";

    private CustomerIdentity identity;

    private Button closeBtn;
    private Button sureBtn;
    private Button locationBtn;
    private InputField addressInput;
    /// <summary>
    /// Placeholder Text of the address input, or null before Init finds the input.
    /// </summary>
    private Text HoleTxt
    {
        get
        {
            return addressInput == null ? null : addressInput.placeholder.GetComponent<Text>();
        }
    }

    /// <summary>
    /// Write-only; does nothing while the placeholder is unavailable.
    /// </summary>
    private string HoldTxtInfo
    {
        set
        {
            if (HoleTxt != null)
            {
                HoleTxt.text = value;
            }
        }
    }
    public override void Init()
    {
        base.Init();
        // Each child under "BG/" must exist, or GetComponent on the null Transform throws during
        // Init.
        closeBtn = transform.Find(preFix + "closeBtn").GetComponent<Button>();
        sureBtn = transform.Find(preFix + "sureBtn").GetComponent<Button>();
        locationBtn = transform.Find(preFix + "localBtn").GetComponent<Button>();
        addressInput = transform.Find(preFix + "addressInput").GetComponent<InputField>();
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<UltimateIdentityPanel>().Open();
        });
        sureBtn.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(addressInput.text))
            {
                ZFTools.AlertTips("代理区域不能为空", 1.5f);
                return;
            }
            // Stops any running lookup so it cannot overwrite addressInput.text, which the inner
            // callback reads only after the identity request returns.
            StopAllCoroutines();
            PCController.pcController.personIdentityType((int)identity, (n, data) =>
            {
                if (n && data.IsOperationSuccess)
                {
                    Debug.Log("Set ultimate identity address Success....");
                    PCController.pcController.personIdentityAddress(addressInput.text, (state, TempData) =>
                    {
                        if (state && TempData.IsOperationSuccess)
                        {
                            Close();
                        }
                        else
                        {
                            ZFTools.AlertTips(TempData.ErrorMessage, 1.5f);
                        }
                    });
                }
                else
                {
                    ZFTools.AlertTips(data.ErrorMessage, 1.5f);
                }
            });
        });
        locationBtn.onClick.AddListener(() =>
        {
            if (ZFTools.IsConnectInternet())
            {
                HoldTxtInfo = "奋力获取中...";
                StartCoroutine(GetLocalPos());
            }
            else
            {
                ZFTools.AlertTips("请检查网络", 1f);
            }
        });
    }
    /// <summary>
    /// The identity must be set here before confirming, since sureBtn sends it as an int.
    /// </summary>
    public void Open(CustomerIdentity tity)
    {
        base.Open();
        identity = tity;
        StartCoroutine(GetLocalPos());
        HoldTxtInfo = "奋力获取中...";
    }

    IEnumerator GetLocalPos()
    {
        if (!ZFTools.IsConnectInternet())
        {
            ZFTools.AlertTips("请检查网络", 1f);
            HoldTxtInfo = "请输入或点击右侧按钮...";
            yield break;
        }

        WWW ipWww = new WWW("http://pv.sohu.com/cityjson?ie=utf-8");
        yield return ipWww;
        string ip = string.IsNullOrEmpty(ipWww.error) ? new Regex(@"\d{2,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}").Match(ipWww.text).Value : null;
        var url = "https://restapi.amap.com/v3/ip?key=YOUR_AMAP_KEY&ip="+ ip;
        if (string.IsNullOrEmpty(ip))
        {
            FailLocate();
            yield break;
        }

       
        WWW www = new WWW(url);

        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            var data = JsonMapper.ToObject<DataResult>(www.text);
            // Province and city are joined with no separator.
            addressInput.text = $"{data.province}{data.city}";
        }
        else
        {
            FailLocate();
        }
    }

    /// <summary>
    /// Tells the user to enter the area by hand and restores the placeholder prompt.
    /// </summary>
    void FailLocate()
    {
        ZFTools.AlertTips("定位失败，请手动获取", 1.5f);
        HoldTxtInfo = "请输入或点击右侧按钮...";
        StopCoroutine("StopLocate");
    }
}
