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
        Shell.SignOut();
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

    // A call that the server does not serve (the plan picture's scan: 404) fails on each of its three tries; its caller
    // hears of it once.
    [Fact]
    public void RequestFailingEveryTryIsReportedOnce()
    {
        int failures = 0;
        Shell.Do(() => PCController.pcController.personScanHouseLayoutDiagram("plan.jpg", 1, (ok, data) => failures += ok ? 0 : 1));
        Assert.Equal(1, failures);
    }

    // A job done signed in (in the design scene, if asked), signed out after, whatever happens.
    static void SignedIn(bool design, Action job)
    {
        try
        {
            SignIn(Phone, "1234");
            Assert.NotEqual(0, ZFTools.GetCustomerID());
            if (design) Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout"));
            job();
        }
        finally { SignOut(); }
    }

    // The customers' panel: two customers made (not one without a name), both listed, one found by its name.
    [Fact]
    public void TwoCustomersAreSavedAndListed()
    {
        SignedIn(false, () =>
        {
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
        });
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
        SignedIn(true, () =>
        {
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
        });
    }

    // A plan holding the catalogue's bed and wardrobe (dragged from the menu) saved to the server: my solutions open its
    // details, which list the products by name (each row carries its product) with their pictures.
    [Fact]
    public void SolutionDetailsListItsProducts()
    {
        SignedIn(true, () =>
        {
            Shell.NewPlan();
            Shell.Send("CUserInterface fnCommonFromIOS DrawHouse", "tap 760 290", "tap 1160 290", "tap 1160 690", "tap 760 690", "tap 760 290",
                "click PCCanvas/MenuListManger/previousParent/0", "drag PCCanvas/MenuListManger/productParent/0 900 450", "drag PCCanvas/MenuListManger/productParent/1 1000 600",
                "click PCCanvas/TopOpratePanel/saveBtn", "type PCCanvas/SaveClientSolutionPanel/titleInput = Ms Li", "click PCCanvas/SaveClientSolutionPanel/saveBtn",
                "click PCCanvas/MenuListManger/backBtn", "click PersonalCanvas/PersonHomePanel/Left/LeftBtn/SolutionBtn",
                "click PersonalCanvas/PersonHomePanel/Center/PersonSoluionPanel/Content/1/button");
            Assert.Equal(new[] { "[1001]Oak bed", "[1002]Oak wardrobe" }, Canvas.Find("ViewSolutionsDetailsPanel/parent").GetComponentsInChildren<Text>()
                .Where(t => t.name == "TopText").Select(t => t.text).OrderBy(t => t));
            var pictures = Canvas.Find("ViewSolutionsDetailsPanel/parent").GetComponentsInChildren<Image>().Where(i => i.name == "Image").ToList();
            Shell.WaitWhile(() => pictures.Any(i => i.sprite == null));
            Assert.Equal(new[] { 32, 32 }, pictures.Select(i => i.sprite.texture.width));   // the catalogue's pictures, by the personal centre's loader
        });
    }

    // A product made a favourite and unmade, as the 3D panels do; unmade twice, the second is an error; a product that
    // the catalogue lacks has no state, the server's reason shown.
    [Fact]
    public void FavouriteIsAddedAndRemoved()
    {
        SignedIn(true, () =>
        {
            var seen = new List<object>();
            Action<bool> set = on => Shell.Do(() => ZFTools.SetFavrioutState(1001, on, ok => seen.Add(ok)));
            Action state = () => Shell.Do(() => ZFTools.GetProductFavrioutState("1001", n => seen.Add(n)));
            state();
            set(true);
            state();
            set(false);
            state();
            set(false);
            Shell.Do(() => ZFTools.GetProductFavrioutState("999", n => seen.Add(n)));
            Assert.Equal(new object[] { 1, true, 0, true, 1, false, 2 }, seen);
            Assert.Equal("no such product", Alert);
        });
    }

    // A quotation order kept for its customer (with the account as seller), listed, exported (the server
    // makes the sheet; no mail), deleted; a deleted order can't be exported.
    [Fact]
    public void QuotationOrderIsKeptListedExportedAndDeleted()
    {
        SignedIn(false, () =>
        {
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
        });
    }

    // Products of the catalogue asked for and stored in the local database, as the program's callers store them
    // (PCController opening a plan, DragAIRoomImage, PutTheChairPanel).
    static void Stored(params string[] ids)
    {
        Shell.Do(() => PCController.pcController.GetProductDetailController(ids.ToList(), (ok, data) => PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false)));
    }

    // Signed in, the catalogue reaches the program: its categories and their marks in the local database, the
    // personal centre's products panel listing its products (and finding one), the design's menu, as it opens, its
    // menus (the file that the sign-in wrote).
    [Fact]
    public void TheCatalogueReachesTheProductPanelAndTheMenu()
    {
        // A device that only the catalogue filled: no wallpaper mark left by other tests' own products.
        SaveAndAccountTests.LocalDatabase("DELETE FROM CategoryProperties WHERE Properties = @p0", "墙纸");
        SignedIn(false, () =>
        {
            Assert.Equal("Wallpaper", PCDatabase.pcDatabase.GetProductCatogory(2001).Value);
            Assert.Equal(new[] { 2001 }, PCDatabase.pcDatabase.GetPutChairData("墙纸"));
            var products = UIManger.Instance.OpenPanel<ShowSingleProduct>();
            Func<string[]> listed = () => products.GetComponentsInChildren<Text>().Where(t => t.name == "idText" && t.transform.parent != products.productSummariesPrefab.transform).Select(t => t.text).ToArray();
            Shell.Do(() => products.Open());
            Assert.Equal(new[] { "[1001]Oak bed", "[1002]Oak wardrobe", "[1003]Striped wallpaper", "[1004]Grey floor tile", "[1005]Fabric sofa", "[1006]Oak tea table",
                "[1007]White skirting line", "[1008]White crown line", "[1009]Walnut waist line", "[1010]Black border line" }, listed());
            products.mKeyInput.text = "TILE";
            Shell.Do(() => products.searchBtn.onClick.Invoke());
            Assert.Equal(new[] { "[1004]Grey floor tile" }, listed());

            Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout"));
            var menu = UIBaseManger.GetWindow<MenuListManger>();
            Assert.Equal(new[] { "Furniture", "Walls and floors", "AI layouts", "Lines" }, menu.previousParent.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.Find("Text").GetComponent<Text>().text));
        });
    }

    // The wallpaper of the catalogue dropped on a wall in 3D: the wall shows its picture, the PNG the server serves.
    [Fact]
    public void WallpaperDroppedOnAWallShowsItsPicture()
    {
        SignedIn(true, () =>
        {
            Stored("1003");
            Shell.RoomIn3D();
            RoomWallDto wall = DecorationTests.FarWall();
            Shell.Drop(1003, Shell.FaceA(wall));
            Renderer face = ShareMethods.GetSubGameObjectBySubName(ShareMethods.getWallObjectByGUID(wall.gUID), "WallMesh_A").GetComponent<Renderer>();
            Shell.WaitWhile(() => face.material.mainTexture == null || face.material.mainTexture.width != 32);
            Assert.Equal(new Color32(230, 215, 180, 255), (Color32)((Texture2D)face.material.mainTexture).GetPixel(1, 1));
            Assert.Equal("1003", wall.WallMeshATex.ProductID);
        });
    }

    // A downloaded file kept on this device and written again with a shorter download (as the download manager does when
    // the local copy's length differs from the server's) holds the new bytes alone, none of the older, longer file.
    [Fact]
    public void DownloadWrittenAgainShorterKeepsNothingOfTheLongerFile()
    {
        string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Furnitures", "rewritten.png");
        ShareMethods.CreateAssetsFile(file, new byte[] { 1, 2, 3, 4, 5, 6 }, 6);
        ShareMethods.CreateAssetsFile(file, new byte[] { 7, 8 }, 2);
        Assert.Equal(new byte[] { 7, 8 }, System.IO.File.ReadAllBytes(file));
    }

    // The bed of the catalogue dropped in the plan shows in its box of the bed's size: its top view, the picture the
    // server serves (its model bundle, not read, matters in 3D only); nothing is left loading.
    [Fact]
    public void ProductDroppedIn2DShowsItsBoxOfItsSize()
    {
        SignedIn(true, () =>
        {
            Stored("1001");
            RoomDto room = Shell.NewRoom();
            var loads = DownloadAndCreateAssect.downloadAndCreateAssect;
            HouseTests.Drop2D(100, 50, "1001");
            RoomProductDto bed = LayoutAndQuoteTests.ProductsIn(room).Single();
            Assert.Equal("1800_2000_500", bed.realSize);
            Shell.WaitWhile(() => loads._2DLoadingBoxDic.ContainsKey(bed.gUID));
            UITexture top = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.houseParent, bed.gUID).GetComponent<UITexture>();
            Assert.Equal(new[] { 180, 200, 36 }, new[] { top.width, top.height, top.mainTexture.width });
            Assert.False(loads.waitingLoadDic.ContainsKey(bed.gUID) || loads.loadingBoxs.ContainsKey(bed.gUID));
        });
    }

    // The bed of the catalogue let go in 3D stays its loading box there (its model bundle is not read); a tap on the box
    // chooses it, the panel that opens deletes the bed, and its box in 2D goes with it.
    [Fact]
    public void ProductsLoadingBoxIn3DIsChosenAndDeletedWithIts2DBox()
    {
        SignedIn(true, () =>
        {
            Stored("1001");
            Shell.RoomIn3D();
            Shell.Drop(1001, new Vector3(0.5f, 0, 0.5f));
            RoomProductDto bed = Shell.LiveRoom().RoomProductDtoGUIDList.Select(ShareMethods.GetProductDataByGUID).Single();
            GameObject box2D = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[bed.gUID];
            Assert.Contains("> UnityToPC _UserDeleteLoadingBoxMessage", Shell.Touch("tap", new Vector3(0.5f, 0.2f, 0.5f)));
            Shell.Send("click PCCanvas/DeleteLoadingBoxPanel/delBtn");
            Assert.Equal(1, bed.DeleteStatus);
            Assert.True(box2D == null);
        });
    }

    // The AI layout panel: no layout for the room's type 0; the bedroom type picked from its list, its layout is
    // downloaded (into the local AiRooms table) and dragged onto a room, its products downloaded: a room without a
    // door is refused, a room with one is furnished.
    [Fact]
    public void AiLayoutIsDownloadedAndFurnishesTheRoom()
    {
        SignedIn(true, () =>
        {
            AIRoomPanel panel = null;
            Shell.Do(() => panel = UIBaseManger.GetWindow<MenuListManger>().OpenSinglePanel<AIRoomPanel>());
            Assert.Equal("暂无记录", panel.recordTextMsg.text);
            GameObject bedroom = panel.childParent.GetChild(0).gameObject;
            Assert.Equal("Bedroom", bedroom.GetComponentInChildren<Text>().text);
            Shell.Do(() => EventTriggerListener.Get(bedroom).onClick(bedroom));
            DragAIRoomImage layout = panel.GetComponentsInChildren<DragAIRoomImage>().Single();
            Assert.Equal("1001,1002", CSencesController.Instance.fnGetAIRoomData(layout.guid).ProductIDs);

            Func<List<string>> drop = () =>
            {
                Input.mousePosition = LayoutAndQuoteTests.Screen2D(0, 0);
                var drag = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = Input.mousePosition };
                return Shell.Do(() => { layout.OnBeginDrag(drag); layout.OnDrag(drag); layout.OnEndDrag(drag); });
            };
            Shell.NewRoom();
            Assert.Equal("0", Shell.Answer(drop(), "_UserReturnIsApplyNoopsuchePut"));
            RoomDto room = LayoutAndQuoteTests.SquareRoom(true);
            Assert.Equal("2", Shell.Answer(drop(), "_UserReturniOSAiRoomHaveDataIsContinue"));
            var output = Shell.Send("CUserInterface fnAiRoomIsContinue 1");
            output.AddRange(Shell.Capture(() => Shell.WaitWhile(() => AIRoomManager.current.beginLoadAIRoom)));
            Assert.NotNull(Shell.Answer(output, "_UserReturnAiRoomComplete"));
            Assert.Equal(layout.guid, room.AIRoomID);
            Assert.Equal(new[] { "1001", "1002" }, LayoutAndQuoteTests.ProductsIn(room).Select(p => p.productID).OrderBy(i => i));
        });
    }
}
