/*
 * Shows the price of the selected toggle in three text fields and opens or closes a purchase
 * sub-panel from two buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ZenFulcrum.EmbeddedBrowser;

public class BuyRenderPanel : UIView
{
    public Button closeBtn;
    public Text totalText;
    public Text totalText1;
    public Text totalText2;
    public Toggle toggle1;
    public Toggle toggle2;
    public Toggle toggle3;
    public Toggle toggle4;
    public Button buyBtn;
    public GameObject panle;
    public Button closePanel;

    private string temp;
    private string currencySign = "￥";

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        // Each toggle writes its amount only when it turns on; turning off leaves the texts
        // unchanged.
        toggle1.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("50");
            }
        });

        toggle2.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("300");
            }
        });

        toggle3.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("3000");
            }
        });

        toggle4.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("5000");
            }
        });

        // buyBtn shows the sub-panel and closePanel hides it; neither changes the price.
        buyBtn.onClick.AddListener(() => { panle.SetActive(true); });
        closePanel.onClick.AddListener(() => { panle.SetActive(false); });

        panle.SetActive(false);
        // Invoke runs toggle1's listener directly, so the 50 amount is shown without changing
        // toggle1's isOn.
        toggle1.onValueChanged.Invoke(true);
    }

    void UpdateText(string price)
    {
        // For "300", the first two fields get the currency sign plus "300.00", and the third gets
        // just "300".
        totalText.text = currencySign + price + ".00";
        totalText1.text = currencySign + price + ".00";
        totalText2.text = price;
    }

    public override void Open()
    {
        base.Open();
        // Each Open shows toggle1's amount again through its listener.
        toggle1.onValueChanged.Invoke(true);
    }
}
