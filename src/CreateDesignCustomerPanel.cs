/*
 * A form for creating a design customer. The constructor fills the category list, and Init loads
 * it into the dropdown and records the scroll view's layout. The expand button toggles SizeState,
 * which enlarges the scroll view and shows the extra fields. Create checks the input and builds a
 * ClientData, then sends it with the current customer ID. On success the panel closes and the
 * customer selection panel opens again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreateDesignCustomerPanel : UIBase
{
    public Button closeBtn, createBtn, expandBtn;

    public InputField titleInput, contactName, telephoneInput, houseAddress, wxOrqqIput, buildInput, modelInput, areaIput;

    public Dropdown dropList;

    List<string> _categoryList;

    public GameObject scrollView, hidePanel;

    Vector3 originalPos;
    Vector2 originalSize;

    bool _sizeState;

    /// <summary>
    /// The list is filled here so Init can load it into the dropdown. The order of the strings is
    /// the order of the options, and the first one is the default caption.
    /// </summary>
    public CreateDesignCustomerPanel()
    {
        List<string> categories = new List<string>();
        categories.Add("潜在客户");
        categories.Add("意向客户");
        categories.Add("重点客户");
        categories.Add("签单客户");
        categories.Add("VIP会员");
        _categoryList = categories;
    }

    /// <summary>
    /// The setter does nothing when the value is unchanged. Expanding sets the scroll view to
    /// height 678 at a fixed position and shows hidePanel. Collapsing restores the size and
    /// position recorded in Init, so Init must run before the first toggle.
    /// </summary>
    public bool SizeState
    {
        get { return _sizeState; }
        private set
        {
            if (_sizeState == value)
            {
                return;
            }
            if (value)
            {
                scrollView.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(originalSize.x, 678f);
                scrollView.transform.localPosition = new Vector3(-10f, -168, 0);
                BtnName.text = "收回 -";
            }
            else
            {
                scrollView.transform.GetComponent<RectTransform>().sizeDelta = originalSize;
                scrollView.transform.localPosition = originalPos;
                BtnName.text = "更多 +";
            }
            hidePanel.SetActive(value);
            _sizeState = value;
        }
    }

    Text btnName;
    /// <summary>
    /// Looked up from the expand button's children on first use and cached after that.
    /// </summary>
    public Text BtnName
    {
        get
        {
            if (btnName == null)
            {
                btnName = expandBtn.GetComponentInChildren<Text>();
            }
            return btnName;
        }
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); UIBaseManger.GetWindow<SelectCutomerPanel>().Open(string.Empty); });

        createBtn.onClick.AddListener(ClickCallBack);

        expandBtn.onClick.AddListener(() => { SizeState = !SizeState; });

        // Recorded before any toggle so that collapsing returns exactly to this layout.
        originalPos = scrollView.transform.localPosition;
        originalSize = scrollView.transform.GetComponent<RectTransform>().sizeDelta;

        hidePanel.SetActive(false);

        dropList.ClearOptions();
        dropList.AddOptions(_categoryList);
    }

    /// <summary>
    /// Only the title is required; every other field may be empty. The category stored is the
    /// dropdown's visible caption text, not its index.
    /// </summary>
    void ClickCallBack()
    {
        if (string.IsNullOrEmpty(titleInput.text))
        {
            PCController.pcController.showAlertMessage("请填写完用户信息", 3f);
            return;
        }
        ClientData data = new ClientData();
        data.GUID = System.Guid.NewGuid().ToString().ToLower().Trim();
        data.Name = titleInput.text;
        data.Category = dropList.captionText.text;
        data.HouseName = buildInput.text;
        data.HouseAddress = houseAddress.text;
        // Empty area means 0; non-numeric text is rejected with a message.
        int area = 0;
        // "85" gives 85, while "85.5" or "85m" fails TryParse and stops the submit with a message.
        if (!string.IsNullOrEmpty(areaIput.text) && !int.TryParse(areaIput.text, out area))
        {
            PCController.pcController.showAlertMessage("面积请填写整数", 3f);
            return;
        }
        data.HouseAreaSquareMeter = area;
        data.HouseType = modelInput.text;
        data.WeiXin = wxOrqqIput.text;
        data.PhoneNumber = telephoneInput.text;
        // A new customer gets the current time both as its creation time and as its reminder time.
        data.ReminderTime = ZFTools.GetNowTime();
        data.CreatedOn = ZFTools.GetNowTime();
        data.ContactName = contactName.text;


        // CreateCallBack receives the server's answer.
        PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), data,CreateCallBack);
    }

    /// <summary>
    /// Only the response's IsOperationSuccess is checked. On failure the panel stays open with the
    /// entered text intact.
    /// </summary>
    void CreateCallBack(bool state,CreateCustomResponseData data)
    {
        if (data.IsOperationSuccess)
        {
            Close();
            UIBaseManger.GetWindow<SelectCutomerPanel>().Open(string.Empty);
        }
        else
        {

        }
    }

}
