/*
 * Lets a user pick factory or dealer: the choice opens UltimateIdentityName or
 * UltimateIdentityAddressPanel with that identity, and this panel closes either way.
 */
using UnityEngine;
using UnityEngine.UI;

public class UltimateIdentityPanel : UIView
{
    private Button factoryBtn;
    private Button dealerBtn;
    public override void Init()
    {
        factoryBtn = transform.Find("Bg/FactoryBtn").GetComponent<Button>();
        dealerBtn = transform.Find("Bg/DealerBtn").GetComponent<Button>();
        factoryBtn.onClick.AddListener(() =>
        {
            UpdateIdentity(CustomerIdentity.Factory);
        });
        dealerBtn.onClick.AddListener(() =>
        {
            UpdateIdentity(CustomerIdentity.Dealer);
        });
    }

    /// <summary>
    /// Any other identity value opens nothing but still closes the chooser.
    /// </summary>
    private void UpdateIdentity(CustomerIdentity type)
    {
        switch (type)
        {
            case CustomerIdentity.Factory:
                UIManger.Instance.OpenPanel<UltimateIdentityName>().Open(type);

                break;
            case CustomerIdentity.Dealer:
                UIManger.Instance.OpenPanel<UltimateIdentityAddressPanel>().Open(type);
                break;
        }
        Close();
    }
}
