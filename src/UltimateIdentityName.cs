/*
 * Collects the name for the factory identity. Confirming with a non-empty name sends the identity
 * type and, only after that succeeds, the name; it closes on success and shows the server error
 * otherwise. The close button goes back to UltimateIdentityPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UltimateIdentityName : UIView
{
    private const string preFix = "BG/";
    private Button closeBtn;
    private Button sureBtn;
    private InputField mInput;
    /// <summary>
    /// Set by Open and sent as an int when confirming.
    /// </summary>
    private CustomerIdentity identity;

    public override void Init()
    {
        base.Init();
        closeBtn = transform.Find(preFix + "closeBtn").GetComponent<Button>();
        sureBtn = transform.Find(preFix + "sureBtn").GetComponent<Button>();
        mInput = transform.Find(preFix + "nameInput").GetComponent<InputField>();
        sureBtn.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(mInput.text))
            {
                PCController.pcController.personIdentityType((int)identity, (n, data) =>
                {
                    if (n && data.IsOperationSuccess)
                    {
                        Debug.Log("Set ultimate identity Success....");
                        PCController.pcController.personIdentityName(mInput.text, (state, TempData) =>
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
            }
            else
            {
                ZFTools.AlertTips("姓名不能为空", 1.5f);
            }
        });
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<UltimateIdentityPanel>().Open();
        });
    }

    public void Open(CustomerIdentity tity)
    {
        base.Open();
        identity = tity;
        // Selecting the input focuses it so the user can type at once.
        mInput.Select();
    }
    /// <summary>
    /// Clearing the text on every close means each Open starts with an empty field.
    /// </summary>
    public override void Close()
    {
        base.Close();
        mInput.text = string.Empty;
    }
}
