using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The PC player's start (the personal centre, build index 0) and the user's way through its panels: sign-in,
/// the design scene and back, my solutions, products, sign-out. Each test signs out again.
/// </summary>
public class StartTests
{
    static Transform Canvas { get { return GameObject.Find("PersonalCanvas").transform; } }

    static string Shown(string path) { return Canvas.Find(path).GetComponent<Text>().text; }

    static bool Open(string panel) { return Canvas.Find(panel).gameObject.activeSelf; }

    // The first opening (UIManger.Start): a device never signed in gets the sign-in home; an older program is
    // offered the newer version; a device signed in is signed in again by itself and asked whether to restore
    // the last draft (written while the design ran), which opens in the design scene.
    [Fact]
    public void TheStartChecksTheVersionSignsTheDeviceInAgainAndRestoresTheLastDraft()
    {
        string version = Application.version;
        try
        {
            Shell.Restart();
            Assert.True(Open("HomePanel"));
            Assert.Equal(0, ZFTools.GetCustomerID());
            Shell.Send(Shell.SignIn.Concat(Shell.IntoDesign).ToArray());
            Assert.True(File.Exists(PCController.clientMenuPath));
            Shell.Send("CUserInterface fnCreateOneRoomByType 1", "wait 5");
            Application.version = "0.9.0";
            Shell.Restart();
            Assert.Equal("有新版本(1.0.0) 是否更新?", Shown("PersonAlertPanel/text"));
            Shell.Send("click PersonalCanvas/PersonAlertPanel/cancleBtn");
            Assert.Equal("是否恢复到您刚才的设计?", Shown("PersonAlertPanel/text"));
            Assert.Equal("13800000000", Shown("PersonHomePanel/Left/InfoBtn/Text"));
            Shell.Send("click PersonalCanvas/PersonAlertPanel/sureBtn");
            Assert.Equal("Scene_HouseLayout", SceneManager.GetActiveScene().name);
            Assert.Equal(4, Shell.LiveRoom().PointGUIDList.Count);
        }
        finally
        {
            Application.version = version;
            File.Delete(PCController.pcController.pcTemporaryPath);
            Shell.SignOut();
        }
    }

    // A job of the user's from a new start; signed out and back in the design after it.
    static void FromTheStart(Action job)
    {
        try
        {
            Shell.Restart();
            job();
        }
        finally
        {
            Shell.SignOut();
            Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout"));
        }
    }

    // Two customers made in the personal centre, each with a category picked from the form's list: the customers' list
    // shows each with its category.
    [Fact]
    public void CustomersAreListedWithTheCategoriesPickedForThem()
    {
        FromTheStart(() =>
        {
            Shell.Send(Shell.SignIn);
            string[] names = { "Zhou", "Qian" }, picked = { "重点客户", "VIP会员" };
            for (int i = 0; i < 2; i++)
                Shell.Send("click PersonalCanvas/PersonHomePanel/Center/CustomInfoPanel/CreateCustomBtn", "type PersonalCanvas/CreateCustomPanel/InfoEditor/CustomTitileInput = " + names[i],
                    "type PersonalCanvas/CreateCustomPanel/InfoEditor/CustomList = " + picked[i], "click PersonalCanvas/CreateCustomPanel/Top/CreateBtn");
            var rows = Canvas.Find("PersonHomePanel/Center/CustomInfoPanel/Content").Cast<Transform>().Where(r => r.gameObject.activeSelf);
            Assert.Equal(picked, names.Select(n => rows.Single(r => r.Find("name").GetComponent<Text>().text == n).Find("import").GetComponent<Text>().text));
        });
    }

    // A customer made in the personal centre with its building, whose address is then changed in its details (edit,
    // the address typed, save): the customer keeps the new address and its building.
    [Fact]
    public void CustomerAddressChangedInItsDetailsIsSavedAndKeepsTheBuilding()
    {
        FromTheStart(() =>
        {
            Shell.Send(Shell.SignIn);
            Shell.Send("click PersonalCanvas/PersonHomePanel/Center/CustomInfoPanel/CreateCustomBtn", "type PersonalCanvas/CreateCustomPanel/InfoEditor/CustomTitileInput = Sun",
                "type PersonalCanvas/CreateCustomPanel/InfoEditor/BuildingInput = Oak Court", "click PersonalCanvas/CreateCustomPanel/Top/CreateBtn");
            Transform row = Canvas.Find("PersonHomePanel/Center/CustomInfoPanel/Content").Cast<Transform>().Single(r => r.gameObject.activeSelf && r.Find("name").GetComponent<Text>().text == "Sun");
            const string details = "PersonalCanvas/CustomDetailsPanel/";
            Shell.Send("click PersonalCanvas/PersonHomePanel/Center/CustomInfoPanel/Content/" + row.name, "click " + details + "Top/EditorBtn",
                "type " + details + "CenterPoint/BuildingInput = 1 Main St", "click " + details + "Top/EditorBtn");
            ClientsResponseData saved = null;
            Shell.Do(() => PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "Sun", (ok, data) => saved = data.Result.Items.Single()));
            Assert.Equal(new[] { "1 Main St", "Oak Court" }, new[] { saved.HouseAddress, saved.HouseName });
        });
    }

    // Customers searched by name: the next page of the found customers lists the rest of them only.
    [Fact]
    public void TheNextPageOfASearchListsOnlyTheCustomersFound()
    {
        FromTheStart(() =>
        {
            Shell.Send(Shell.SignIn);
            foreach (string name in new[] { "Other" }.Concat(Enumerable.Range(0, 11).Select(i => "Paged" + i)))
                Shell.Do(() => PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), new ClientData
                {
                    GUID = Guid.NewGuid().ToString(), CreatedOn = ZFTools.GetNowTime(), ReminderTime = ZFTools.GetNowTime(), Name = name, Category = "普通用户"
                }, (ok, data) => { }));
            Shell.Send("type PersonalCanvas/PersonHomePanel/Center/CustomInfoPanel/SearchCustomInput = Paged", "click PersonalCanvas/PersonHomePanel/Center/CustomInfoPanel/SearchBtn");
            Shell.Do(() => UIManger.Instance.OpenPanel<PersonHomePanel>().NextPage());
            var rows = Canvas.Find("PersonHomePanel/Center/CustomInfoPanel/Content").Cast<Transform>().Where(r => r.gameObject.activeSelf);
            Assert.Equal(new[] { "Paged0" }, rows.Select(r => r.Find("name").GetComponent<Text>().text));
        });
    }

    // A start that stays in the personal centre (a player of its own, on a new device, this server): the quotation order
    // made in the design here for a customer opens there, the details of the customer's plan list its two products and
    // close, and the plan's picture is shared as a QR code.
    [Fact]
    public void OrderOpensAndPictureIsSharedInAStartThatNeverOpensTheDesign()
    {
        FromTheStart(() =>
        {
            Shell.Send(Shell.SignIn.Concat(Shell.IntoDesign).Concat(new[] { "CUserInterface fnCommonFromIOS DrawHouse", "tap 760 290", "tap 1160 290", "tap 760 690",
                "tap 760 290", "click PCCanvas/MenuListManger/previousParent/0", "drag PCCanvas/MenuListManger/productParent/0 880 410",
                "drag PCCanvas/MenuListManger/productParent/1 880 560", "CUserInterface fnGo3D", "CUserInterface fnGetPrintData",
                "click QuotationOrder(Clone)/geneQuoSheetBtn", "click QuotationOrder(Clone)/closeBtn",
                "click PCCanvas/TopOpratePanel/saveBtn", "type PCCanvas/SaveClientSolutionPanel/effectInput = Plan C", "click PCCanvas/SaveClientSolutionPanel/saveBtn" }).ToArray());
            Shell.SignOut();
            string to = Shell.CopyOfData(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            var start = new ProcessStartInfo("mono", "Player.exe") { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            start.EnvironmentVariables["UNITY_DATA_ROOT"] = to;
            Process player = Process.Start(start);
            const string customer = "click PersonalCanvas/CustomDetailsPanel/";
            foreach (string line in Shell.SignIn.Concat(new[] { "click PersonalCanvas/PersonHomePanel/Center/CustomInfoPanel/Content/1", customer + "Bottom/OrderBtn",
                customer + "quotationParent/0", "show QuotationOrder(Clone)/clientName", customer + "Bottom/SolutionBtn", customer + "solutionParent/1/button",
                "show PersonalCanvas/ViewSolutionsDetailsPanel/parent", "click PersonalCanvas/ViewSolutionsDetailsPanel/closeBtn", customer + "solutionParent/1/button",
                "click PersonalCanvas/ViewSolutionsDetailsPanel/showImageBtn", "click PersonalCanvas/LoadSolutionImagePanel/shareBtn", "show QrCodeManger(Clone)" }))
                player.StandardInput.WriteLine(line);
            player.StandardInput.Close();
            string shown = player.StandardOutput.ReadToEnd();
            Directory.Delete(to, true);
            Assert.Contains("QuotationOrder(Clone)/clientName = Ms Li", shown);
            Assert.Contains("TopText: [1001]Oak bed", shown);
            Assert.Contains("TopText: [1002]Oak wardrobe", shown);
            Assert.Contains("QrCodeManger(Clone)/closeBtn", shown);
            Assert.DoesNotContain("Exception", shown);
        });
    }

    // A number that is no phone number gets no code; signed in, a new design for a customer named on the spot
    // (none chosen before), the plan saved in the design scene (its save panel), the way back (the menu's back
    // button, the design's panels gone) and my solutions listing it; the products' page; signing out asks first and
    // goes back home.
    [Fact]
    public void MySolutionsListsThePlanSavedInTheDesignAndSignOutGoesHome()
    {
        try
        {
            Shell.Restart();
            Shell.Send("click PersonalCanvas/HomePanel/Bttom/RegisterBtn", "type PersonalCanvas/RegisterPanel/CenterPoint/PhoneInput = 1380000",
                "click PersonalCanvas/RegisterPanel/CenterPoint/CheckImage/VeriCodeBtn");
            Assert.Equal("请输入正确的手机号", AlertGlobalTipPanel.Instance.text.text);
            Shell.Send("click PersonalCanvas/RegisterPanel/Top/CloseBtn");
            Shell.Send(Shell.SignIn.Concat(Shell.IntoDesign).ToArray());
            Assert.Equal("Ms Li", JsonMapper.ToObject<ClientsResponseData>(ZFTools.GetCurSelectClientDataJsonStr()).Name);
            Shell.Send("CUserInterface fnCreateOneRoomByType 1", "click PCCanvas/TopOpratePanel/saveBtn", "type PCCanvas/SaveClientSolutionPanel/effectInput = Plan B",
                "click PCCanvas/SaveClientSolutionPanel/saveBtn", "click PCCanvas/MenuListManger/backBtn", "click PersonalCanvas/PersonHomePanel/Left/LeftBtn/SolutionBtn");
            Assert.Equal(new[] { "Plan B" }, Canvas.Find("PersonHomePanel/Center/PersonSoluionPanel/Content").GetComponentsInChildren<SolutionButtonNode>().Select(n => n.nameText.text));
            Assert.Null(GameObject.Find("PCCanvas"));   // the design's panels went with its scene

            var products = UIManger.Instance.OpenPanel<ShowSingleProduct>();
            Shell.Do(() => products.Open());
            Assert.Equal("共1页", products.countText.text);
            Assert.Equal(10, products.productSummariesParent.GetComponentsInChildren<RawImage>().Length);
            Shell.Do(() => products.Close());

            Shell.Send("click PersonalCanvas/PersonHomePanel/Left/LeftBtn/BasicSetBtn", "click PersonalCanvas/PersonHomePanel/Center/BasicInfoPanel/Scroll View/Viewport/Content/QuitBtn");
            Assert.Equal("确定要退出吗?", Shown("PersonAlertPanel/text"));
            Shell.Send("click PersonalCanvas/PersonAlertPanel/sureBtn");
            Assert.True(Open("HomePanel"));
            Assert.False(Open("PersonHomePanel"));
        }
        finally
        {
            Shell.SignOut();
            Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout"));
        }
    }
}
