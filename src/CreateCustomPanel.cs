/*
 * Collects a new client's details from a form and submits them through PCController. Init binds
 * the buttons and finds the inputs by path under InfoEditor. Open records whether the panel was
 * reached from a single item and which callback to report to. On submit, the panel builds a
 * ClientData, keeps a short ClientsResponseData copy of it and sends the request; CreateCallBack
 * then either returns to PersonHomePanel or hands the copy to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CreateCustomPanel : UIView
{

    Button closeBtn;
    Button createBtn;
    Dropdown dropList;
    InputField titleInput;
    InputField buildInput;
    InputField areaIput;
    InputField modelInput;
    InputField wxOrqqIput;
    InputField telephoneInput;
    string info = "InfoEditor/";
    Action<ClientsResponseData> CallBack;
    /// <summary>
    /// When true, a successful create reports through CallBack instead of opening PersonHomePanel,
    /// and closing without creating also skips PersonHomePanel.
    /// </summary>
    bool fromSingleItem;
    /// <summary>
    /// Built before the request so CreateCallBack can pass it to CallBack; it holds only GUID,
    /// Name, ContactName and PhoneNumber.
    /// </summary>
    ClientsResponseData returnData;
    public void Open(Action<ClientsResponseData> callback, bool fromItem)
    {
        base.Open();
        fromSingleItem = fromItem;
        this.CallBack = callback;
    }

    public override void Init()
    {
        closeBtn = this.transform.Find("Top/CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            if (!fromSingleItem)
            {
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }
            Close();
        });
        createBtn = this.transform.Find("Top/CreateBtn").GetComponent<Button>();
        createBtn.onClick.AddListener(ClickCallBack);
        dropList = this.transform.Find(info + "CustomList").GetComponent<Dropdown>();
        titleInput = this.transform.Find(info + "CustomTitileInput").GetComponent<InputField>();
        buildInput = this.transform.Find(info + "BuildingInput").GetComponent<InputField>();
        areaIput = this.transform.Find(info + "BuildAreaInput").GetComponent<InputField>();
        modelInput = this.transform.Find(info + "HouseTypeInput").GetComponent<InputField>();
        wxOrqqIput = this.transform.Find(info + "WQInput").GetComponent<InputField>();
        telephoneInput = this.transform.Find(info + "TelephoneInput").GetComponent<InputField>();
    }

    void ClickCallBack()
    {
        // Only the title field is required; when it is empty, a tip is shown and nothing is sent.
        if (string.IsNullOrEmpty(titleInput.text))
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("客户称谓不能为空", 5);
            return;
        }
        // Stays disabled until CreateCallBack runs, which re-enables it on both success and
        // failure, so repeated clicks cannot send duplicate requests.
        createBtn.interactable = false;
        ClientData client = new ClientData();
        client.GUID = Guid.NewGuid().ToString().ToLower().Trim();
        client.Name = titleInput.text;
        client.Category = dropList.captionText.text;
        client.HouseName = buildInput.text;
        client.HouseAddress = string.Empty;
        int area = 0;
        // Non-numeric or empty area text leaves area at 0.
        int.TryParse(areaIput.text, out area);
        client.HouseAreaSquareMeter = area;
        client.HouseType = modelInput.text;
        client.WeiXin = wxOrqqIput.text;
        client.PhoneNumber = telephoneInput.text;
        client.ReminderTime = ZFTools.GetNowTime();
        client.ReminderContent = string.Empty;
        client.CreatedOn = ZFTools.GetNowTime();
        // Country, province and city are fixed values and are not taken from the form.
        client.Country = "China";
        client.Provience = "BeiJing";
        client.City = "BeiJing";
        client.ContactName = string.Empty;
        returnData = SetData(client.GUID, client.Name, client.ContactName, client.PhoneNumber);
        PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), client, CreateCallBack);
    }

    ClientsResponseData SetData(string guid, string name, string contatName, string phoneNumber)
    {
        return new ClientsResponseData()
        {
            GUID = guid,
            Name = name,
            ContactName = contatName,
            PhoneNumber = phoneNumber
        };
    }

    void CreateCallBack(bool state, CreateCustomResponseData data)
    {
        if (data.IsOperationSuccess)
        {
            // Fields are cleared only on success; on failure the entries stay for another attempt.
            titleInput.text = null;
            buildInput.text = null;
            areaIput.text = null;
            modelInput.text = null;
            wxOrqqIput.text = null;
            telephoneInput.text = null;
            ZFTools.AlertTips("创建成功", 1);
            if (!fromSingleItem)
            {
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }
            else
            {
                if (CallBack != null)
                {
                    CallBack(returnData);
                }
            }
            Close();
        }
        else
        {
            ZFTools.AlertTips(data.ErrorMessage, 1);
        }

        createBtn.interactable = true;
    }

    /// <summary>
    /// Resets the mode and the callback so they do not carry over to the next Open.
    /// </summary>
    public override void Close()
    {
        base.Close();
        fromSingleItem = false;
        this.CallBack = null;

    }
}
