using System;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// Save form of a home owner (业主) signed in: the owner saves the design under a name, as the
/// client of the design, with no customer details to enter.
/// </summary>
public class YeZhuSolutionPanel : UIBase
{
    public Button cancleBtn;
    public Button saveBtn;
    public InputField effectInput;

    HouseLayoutSolutionDto dto;

    public override void Init()
    {
        cancleBtn.onClick.AddListener(Close);
        saveBtn.onClick.AddListener(SaveClickHandle);
    }

    /// <summary>
    /// str is the HouseLayoutSolutionDto JSON of the design to save.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        dto = JsonMapper.ToObject<HouseLayoutSolutionDto>(str);
        effectInput.text = string.IsNullOrEmpty(dto.name) ? "效果图" + DateTime.Now.ToString("yyMMddHHmm") : dto.name;
    }

    void SaveClickHandle()
    {
        PCController.isDesignBtnClick = false;
        string clientJson = ZFTools.GetCurSelectClientDataJsonStr();
        ClientsResponseData client = string.IsNullOrEmpty(clientJson) ? null : JsonMapper.ToObject<ClientsResponseData>(clientJson);
        if (client == null)
        {
            client = new ClientsResponseData();
            client.GUID = Guid.NewGuid().ToString();
            client.Name = effectInput.text;
            client.Category = "业主";
            client.CreatedOn = ZFTools.GetNowTime();
            client.UpdatedOn = client.CreatedOn;
            ZFTools.SetCurSelectClientDataJsonStr(JsonMapper.ToJson(client));
        }
        dto.name = effectInput.text;
        ShareMethods.currentProgramData.name = dto.name;
        PCController.effectName = dto.name;
        LoadingPanel.loadingPanel.openLoading();
        PCController.pcController.saveHouseLayoutSolution(dto, client);
        Close();
    }
}
