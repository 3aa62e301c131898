/*
 * Collects customer details and a rendering name before a design starts, and keeps the chosen
 * customer as JSON through ZFTools. Instance builds the panel lazily. Open fills it either from
 * the stored customer JSON or with a new record that gets a fresh GUID. The customer picker hands
 * a record back through CallBack, which stores and shows it. Saving needs a non-empty title; it
 * copies the fields into clientData, persists them and then calls BeginDesign.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class SaveSolutionPanel : MonoBehaviour {

    private static SaveSolutionPanel instance;

    /// <summary>
    /// Builds the panel on first access from the Resources prefab and parents it under the PCCanvas
    /// object at sibling index 9. Zero inset and zero size from the left and top edges leave the
    /// anchored position and size delta at zero, so widening the anchors to 0..1 afterwards makes
    /// the rect fill its parent.
    /// </summary>
    public static SaveSolutionPanel Instance {
        get {
            if (instance == null) {
                
                GameObject panelObject = GameObject.Instantiate(Resources.Load<GameObject>("PC/3D/SaveSolutionPanel"));
                Transform parent = GameObject.Find("PCCanvas").transform;
                if (parent != null) {
                    panelObject.transform.SetParent(parent);
                }
                panelObject.transform.SetSiblingIndex(9);
                RectTransform rect = panelObject.GetComponent<RectTransform>();
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.one;
                panelObject.transform.localEulerAngles = Vector3.zero;
                panelObject.transform.localScale = Vector3.one;
                instance = panelObject.GetComponent<SaveSolutionPanel>();              
            }

            return instance;
        }
    }

    /// <summary>
    /// 取消保存客户
    /// </summary>
    public Button cancleBtn;

    public Button saveBtn;
    public Button oldClientsBtn;

    /// <summary>
    /// 客户称谓
    /// </summary>
    public InputField titleInput;

    /// <summary>
    /// 联系人
    /// </summary>
    public InputField contactName;

    /// <summary>
    /// 联系人电话
    /// </summary>
    public InputField telephoneInput;

    /// <summary>
    /// 效果图名称
    /// </summary>
    public InputField effectInput;

    /// <summary>
    /// 客户数据
    /// </summary>
    private ClientsResponseData clientData { get; set; }

    /// <summary>
    /// True while the panel's own GameObject is active; Open and Close switch it.
    /// </summary>
    public bool State
    {
        get
        {
            return this.gameObject.activeSelf;
        }
    }

    void Awake() {

        Init();
    }

    /// <summary>
    /// Receives the customer picked in SelectCutomerPanel, replaces clientData, saves it as the
    /// current customer JSON and shows its name, contact and phone.
    /// </summary>
    private void CallBack(ClientsResponseData data) {
        clientData = data;
        saveCurClientDataJson();
        SetCustomerInfo(data.Name, data.ContactName, data.PhoneNumber);
    }

    public void Init() {
        // Cancelling clears both design flags; only on Windows does it also set FastSave and
        // backExitDesign before returning to the iOS view.
        cancleBtn.onClick.AddListener(() => {
            PCController.isNewBuildBtnClick = false;
            PCController.isDesignBtnClick = false;
            if (ShareMethods.curDeviceType == MyDeviceType.Windows) {
                PCController.saveStatus = (int)SaveType.FastSave;
                PCController.backExitDesign = true;
            }
            CUserInterface.fnBackToIosView();

            Close();
        });

        oldClientsBtn.onClick.AddListener(() => {
            UIBaseManger.GetWindow<SelectCutomerPanel>().OpenPanel(CallBack);
        });


        saveBtn.onClick.AddListener(SaveClickHandle);
    }

    private void SaveClickHandle() {


        // The customer title is the only required field; if it is empty, a five-second tip is
        // shown and nothing is saved.
        if (string.IsNullOrEmpty(titleInput.text))
        {

            AlertGlobalTipPanel.Instance.ShowTipsMessgae("请输入客户称谓", 5f);

            return;
        }

        PCController.isDesignBtnClick = false;

        DesingInfoData data = new DesingInfoData();
        data.CompanyRangeType = PCController.CurrentRangeType;
        string designInfoJson = JsonMapper.ToJson(data);

        ShareMethods.currentProgramData.name = effectInput.text;

        PCController.effectName = effectInput.text;
        // Stored first: the design takes the current customer's GUID. Assumes Open ran first, since
        // clientData is only created there or in CallBack.
        SetCurClientData();
        CUserInterface.userInterface.BeginDesign(designInfoJson);

        Close();
    }

    /// <summary>
    /// 结算客户数据
    /// </summary>
    private void SetCurClientData()
    {
        // Name, contact and phone always take the input text, while Category, CreatedOn and
        // UpdatedOn are filled only when empty, so a record loaded from storage keeps its existing
        // timestamps.
        clientData.Name = titleInput.text;
        clientData.ContactName = contactName.text;
        clientData.PhoneNumber = telephoneInput.text;
        if (string.IsNullOrEmpty(clientData.Category))
        {
            clientData.Category = "潜在客户";
        }
        if (string.IsNullOrEmpty(clientData.CreatedOn))
        {
            clientData.CreatedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        if (string.IsNullOrEmpty(clientData.UpdatedOn))
        {
            clientData.UpdatedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        clientData.ReminderTime = ZFTools.GetNowTime();
        clientData.ReminderContent = string.Empty;
       clientData.ContactName = contactName.text;
        saveCurClientDataJson();
    }

    //保存当前客户信息
    private void saveCurClientDataJson() {
        // Serialises the whole clientData object, GUID included, so a later Open restores the same
        // customer.
        string json = JsonMapper.ToJson(clientData);
        ZFTools.SetCurSelectClientDataJsonStr(json);
    }

    public void Open() {
        this.gameObject.SetActive(true);
        // The default effect name is the fixed prefix plus ten digits of year, month, day, hour
        // and minute, so two opens within the same minute produce the same name.
        effectInput.text = "效果图" + System.DateTime.Now.ToString("yyMMddHHmm");
        string json = ZFTools.GetCurSelectClientDataJsonStr();
        // An empty stored string means there is no current customer, so a new record with a fresh
        // GUID is created and the inputs show the default values of a new ClientsResponseData.
        if (!string.IsNullOrEmpty(json)) {
            clientData = JsonMapper.ToObject<ClientsResponseData>(json);
            SetCustomerInfo(clientData.Name, clientData.ContactName, clientData.PhoneNumber);
        } else {
            clientData = new ClientsResponseData();
            clientData.GUID = Guid.NewGuid().ToString();
        }

        SetCustomerInfo(clientData.Name, clientData.ContactName, clientData.PhoneNumber);
    }

    private void SetCustomerInfo(string nameStr, string contactNameStr, string phoneNumberStr)
    {
        titleInput.text = nameStr;
        contactName.text = contactNameStr;
        telephoneInput.text = phoneNumberStr;
    }


    public void Close() {
        this.gameObject.SetActive(false);
    }
    
}
