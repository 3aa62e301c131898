using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The web API stand-in (stubs/ApiServer) doing the server's work for the program's own callers: sign-in by
/// phone number, the signed-in account's customers, solutions, favourites, the catalogue of its data file and
/// unpaid billing. Each test signs out again (the server and the device are shared by the tests).
/// </summary>
public class ServerTests
{
    const string Phone = "13900000001";

    static Transform Canvas { get { return GameObject.Find("PersonalCanvas").transform; } }

    static string Alert { get { return AlertGlobalTipPanel.Instance.text.text; } }

    // The personal centre's sign-in by phone: number and code typed, the login button.
    static List<string> SignIn(string phone, string code)
    {
        Shell.Do(() => SceneManager.LoadScene("Scene_Personal"));
        Func<string, Button> button = path => Canvas.Find(path).GetComponent<Button>();
        Shell.Do(() => button("HomePanel/Bttom/LoginBtn").onClick.Invoke());
        Canvas.Find("LoginPanel/Center/PhoneInput").GetComponent<InputField>().text = phone;
        Canvas.Find("LoginPanel/Center/Check/CheckInput").GetComponent<InputField>().text = code;
        return Shell.Do(() => button("LoginPanel/Center/LoginBtn").onClick.Invoke());
    }

    // Signed out on the server and in the program; back in the design scene.
    static void SignOut()
    {
        Shell.Do(() => PCController.pcController.PersonNewDeviceLogoff(AppIDType.YZAapp, (ok, data) => { }));
        ZFTools.SetCusotmerID(0);
        ZFTools.SetLoginD3UserDataJsonStr(string.Empty);
        ZFTools.SetCurSelectClientDataJsonStr(string.Empty);
        Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout"));
    }

    // A phone number and code sign in (the account made on first use, asked for its identity) and the next
    // start of the personal centre on this device signs in by itself; signed out, it does not. A missing code
    // and a licence code are refused.
    [Fact]
    public void PhoneNumberSignsInAndTheDeviceStaysSignedInUntilItSignsOut()
    {
        try
        {
            SignIn(Phone, "");
            Assert.Equal("phone number and code needed", Alert);
            Assert.Equal(0, ZFTools.GetCustomerID());
            bool? sent = null;
            Shell.Do(() => PCController.pcController.personDeviceSendVerifyCode(Phone, SendCodeType.YZAPP_DesignerLogin, AppIDType.YZAapp, (ok, data) => sent = ok && data.IsOperationSuccess));
            Assert.True(sent);
            SignIn(Phone, "1234");
            int id = ZFTools.GetCustomerID();
            Assert.NotEqual(0, id);
            Assert.False(Canvas.Find("LoginPanel").gameObject.activeSelf);
            Assert.True(Canvas.Find("CustomerIdentityPanel").gameObject.activeSelf);
            Assert.Contains(Phone, ZFTools.GetLoginD3UserDataJsonStr());

            // What a later start asks first (UIManger.Start): this device is still signed in, until it signs out.
            Func<int> again = () =>
            {
                int who = -1;
                Shell.Do(() => PCController.pcController.personNewDeviceAutoLogin((ok, data) => who = data.IsOperationSuccess ? data.Result.ID : 0));
                return who;
            };
            Assert.Equal(id, again());
            Shell.Do(() => Canvas.Find("PersonHomePanel/Center/BasicInfoPanel/Scroll View/Viewport/Content/QuitBtn").GetComponent<Button>().onClick.Invoke());
            Shell.Do(() => UIManger.Instance.OpenPanel<PersonAlertPanel>().sureBtn.onClick.Invoke());
            Assert.Equal(0, again());
            Assert.Equal("退出成功", Alert);

            var factory = UIManger.Instance.OpenPanel<UltimateLoginPanel>();
            factory.phoneInput.text = Phone;
            Shell.Do(() => { factory.Open(); factory.loginBtn.onClick.Invoke(); });
            Assert.Equal("refused", Alert);
            Assert.Equal(0, again());

            // Registration signs the new number in (a new account).
            Shell.Do(() => { factory.Close(); UIManger.Instance.OpenPanel<RegisterPanel>().Open(); });
            Canvas.Find("RegisterPanel/CenterPoint/PhoneInput").GetComponent<InputField>().text = "13900000002";
            Canvas.Find("RegisterPanel/CenterPoint/CheckImage/CheckInput").GetComponent<InputField>().text = "5678";
            Shell.Do(() => Canvas.Find("RegisterPanel/Bottom/RegisterBtn").GetComponent<Button>().onClick.Invoke());
            Shell.WaitWhile(() => again() != ZFTools.GetCustomerID());
            Assert.NotEqual(id, ZFTools.GetCustomerID());
            Assert.Equal(ZFTools.GetCustomerID(), again());
            Assert.True(Canvas.Find("CustomerIdentityPanel").gameObject.activeSelf);
        }
        finally { SignOut(); }
    }

    static void SignedIn()
    {
        SignIn(Phone, "1234");
        Assert.NotEqual(0, ZFTools.GetCustomerID());
    }

    // The customers' panel: two customers made (not one without a name), both listed, one found by its name.
    [Fact]
    public void TwoCustomersAreSavedAndListed()
    {
        try
        {
            SignedIn();
            foreach (string name in new[] { "", "Ms Li", "Mr Wang" })
            {
                Shell.Do(() => { UIManger.Instance.OpenPanel<PersonHomePanel>().Open(); Canvas.Find("PersonHomePanel/Center/CustomInfoPanel/CreateCustomBtn").GetComponent<Button>().onClick.Invoke(); });
                Canvas.Find("CreateCustomPanel/InfoEditor/CustomTitileInput").GetComponent<InputField>().text = name;
                Canvas.Find("CreateCustomPanel/InfoEditor/TelephoneInput").GetComponent<InputField>().text = "13700000000";
                Shell.Do(() => Canvas.Find("CreateCustomPanel/Top/CreateBtn").GetComponent<Button>().onClick.Invoke());
                if (name == "") Assert.Equal("客户称谓不能为空", Alert);
            }
            Func<string[]> rows = () => Canvas.Find("PersonHomePanel").GetComponentsInChildren<Text>().Where(t => t.name == "name" && t.transform.parent.name != "customItemPrefab").Select(t => t.text).ToArray();
            Shell.Do(() => Canvas.Find("PersonHomePanel/Left/LeftBtn/CustomMgrBtn").GetComponent<Button>().onClick.Invoke());
            Assert.Equal(new[] { "Mr Wang", "Ms Li" }, rows());
            Canvas.Find("PersonHomePanel/Center/CustomInfoPanel/SearchCustomInput").GetComponent<InputField>().text = "li";
            Shell.Do(() => Canvas.Find("PersonHomePanel/Center/CustomInfoPanel/SearchBtn").GetComponent<Button>().onClick.Invoke());
            Assert.Equal(new[] { "Ms Li" }, rows());
        }
        finally { SignOut(); }
    }

    static List<GetHouseLayoutMutiData> Solutions(string name)
    {
        List<GetHouseLayoutMutiData> found = null;
        var ask = new GetHouseLayoutSolutionsRequestData { SolutionName = name, LoginCustomerID = ZFTools.GetCustomerID(), Status = new[] { 1, 2, 3, 4, 5, 6, 7 }, PageSize = 15, PageIndex = 1 };
        Shell.Do(() => PCController.pcController.personGetHouseLayoutSolutions(ask, (ok, data) => found = data.Result.Solutions));
        return found;
    }

    // A plan saved to the server from the design's save panel is listed (and found by its name), opened for
    // editing as the solution's panel does (its plan file read back into the design scene) and deleted.
    [Fact]
    public void PlanSavedToTheServerIsListedOpenedAndDeleted()
    {
        try
        {
            SignedIn();
            Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout"));
            Shell.NewPlan();
            string saved = Shell.Answer(Shell.Send("CUserInterface fnCreateOneRoomByType 1", Shell.Save), "_UserHouseSaveToDataBase");
            string guid = LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(saved).gUID;
            var panel = UIBaseManger.GetWindow<SaveClientSolutionPanel>();
            Shell.Do(() => { panel.titleInput.text = "Ms Li"; panel.effectInput.text = "Plan A"; panel.saveBtn.onClick.Invoke(); });
            Assert.Equal("保存成功", Alert);
            GetHouseLayoutMutiData listed = Solutions("").Single();
            Assert.Equal(new[] { guid, "Plan A", "Ms Li" }, new[] { listed.SolutionGUID, listed.SolutionName, listed.ClientName });
            Assert.Empty(Solutions("Plan B"));

            GetHouseLayoutSolutionDetailReponseData detail = null;
            Shell.Do(() => PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), guid, (ok, data) => detail = data.Result));
            Shell.NewPlan();
            Shell.Do(() => PCController.pcController.OpenExistingDesign(detail, listed.SolutionID, 0));
            Shell.WaitWhile(() => ShareMethods.currentProgramData.gUID != guid);
            Assert.Equal(guid, ShareMethods.currentProgramData.gUID);
            Assert.Single(Shell.Engine.Result.Rooms);

            bool deleted = false;
            Shell.Do(() => PCController.pcController.personDeleteHouseLayoutSolution(ZFTools.GetCustomerID(), guid, (ok, data) => deleted = data.IsOperationSuccess));
            Assert.True(deleted);
            Assert.Empty(Solutions(""));
        }
        finally { SignOut(); }
    }

    // A product made a favourite and unmade, as the 3D panels do; unmade twice, the second is an error.
    [Fact]
    public void FavouriteIsAddedAndRemoved()
    {
        try
        {
            SignedIn();
            Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout"));
            var seen = new List<object>();
            Action<bool> set = on => Shell.Do(() => ZFTools.SetFavrioutState(1001, on, ok => seen.Add(ok)));
            Action state = () => Shell.Do(() => ZFTools.GetProductFavrioutState("1001", n => seen.Add(n)));
            state();
            set(true);
            state();
            set(false);
            state();
            set(false);
            Assert.Equal(new object[] { 1, true, 0, true, 1, false }, seen);
        }
        finally { SignOut(); }
    }

    // A quotation order kept for its customer (with the account as seller), listed, exported (the server
    // makes the sheet; no mail), deleted; a deleted order can't be exported.
    [Fact]
    public void QuotationOrderIsKeptListedExportedAndDeleted()
    {
        try
        {
            SignedIn();
            string client = Guid.NewGuid().ToString(), order = Guid.NewGuid().ToString();
            var data = new SaveQuotationOrder2VReqeustData { GUID = order, CustomerID = ZFTools.GetCustomerID(), Client = new Client { GUID = client, Name = "Ms Li" },
                Details = new List<DetailsData> { new DetailsData { ProductID = 1001, ProductName = "Oak bed", ProductCount = 1, Price = 3999, ModifiedPrice = 3999 } }, FinalTotalAmount = 3999 };
            var seen = new List<string>();
            Shell.Do(() => PCController.pcController.personSaveQuotationOrder2V(data, new List<string>(), (ok, d) => seen.Add("saved " + d.IsOperationSuccess)));
            Shell.Do(() => PCController.pcController.personGetQuotationOrder(client, "2", 1, 10, (ok, d) => seen.AddRange(d.Result.Orders.Select(o => o.GUID + " " + o.Seller.SellerPhoneNumber))));
            Action export = () => Shell.Do(() => PCController.pcController.personExportOrder(order, "li@example.com", (ok, d) => seen.Add("exported " + d.IsOperationSuccess)));
            export();
            Shell.Do(() => PCController.pcController.personDeleteOrder(order, (ok, d) => seen.Add("deleted " + d.IsOperationSuccess)));
            Shell.Do(() => PCController.pcController.personGetQuotationOrder(client, "2", 1, 10, (ok, d) => seen.Add("left " + d.Result.RecordCount)));
            export();
            Assert.Equal(new[] { "saved True", order + " " + Phone, "exported True", "deleted True", "left 0", "exported False" }, seen);
        }
        finally { SignOut(); }
    }
}
