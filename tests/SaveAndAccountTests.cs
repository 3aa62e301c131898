/*
 * Tests that drive the house-layout program through Shell: commands go in with Shell.Send or
 * Shell.Do, and a named reply is picked out with Shell.Answer. Most tests build their plan with
 * SavedRoom, which starts a new plan, creates one room and saves it. Saved plans go back in
 * through Load, and the helper Plan compares two saves. The account tests switch to Scene_Personal
 * and clear any stored customer or sign-in data in finally blocks, and most return to
 * Scene_HouseLayout, so the next test starts signed out in the design scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Saving, loading a saved plan back, cloud rendering, sign-in and membership, signed out. Billing answers unpaid.
public class SaveAndAccountTests
{
    /// <summary>
    /// Appends Shell.Save after the given commands and sends them all as one batch, so the save
    /// reflects them. It then takes the reply named _UserHouseSaveToDataBase and parses it into a
    /// HouseLayoutSolutionDto.
    /// </summary>
    static HouseLayoutSolutionDto Saved(params string[] before)
    {
        string saved = Shell.Answer(Shell.Send(before.Concat(new[] { Shell.Save }).ToArray()), "_UserHouseSaveToDataBase");
        return JsonMapper.ToObject<HouseLayoutSolutionDto>(saved);
    }

    /// <summary>
    /// A fresh plan with one room of type 1 in it, saved. Its save holds 1 room, 4 walls and 4
    /// points.
    /// </summary>
    static HouseLayoutSolutionDto SavedRoom()
    {
        Shell.NewPlan();
        return Saved("CUserInterface fnCreateOneRoomByType 1");
    }

    /// <summary>
    /// Starts a new plan, then opens the given plan as record 7. SavedPlanLoadsBackIdentical checks
    /// that id 7 on the current program data.
    /// </summary>
    internal static void Load(HouseLayoutSolutionDto plan)
    {
        Shell.NewPlan();
        var open = new PlayU3DData { houseLayoutSolutionID = 7, houseLayoutSolutionData = JsonMapper.ToJson(plan), ProviderVersion = 2 };
        Shell.Send("CUserInterface fnLoadProgectList " + JsonMapper.ToJson(open));
    }

    /// <summary>
    /// The global tip's current text. Tests read it right after an action to see the message that
    /// action showed.
    /// </summary>
    static string Alert { get { return AlertGlobalTipPanel.Instance.text.text; } }

    /// <summary>
    /// One string made of the rooms', walls' and points' JSON and the engine's XML, so two saves
    /// compare with a single Assert.Equal.
    /// </summary>
    static string Plan(HouseLayoutSolutionDto p)
    {
        return JsonMapper.ToJson(p.RoomList) + JsonMapper.ToJson(p.WallList) + JsonMapper.ToJson(p.PointList) + p.GaiaHouseSolutionDataString;
    }

    [Fact]
    public void SaveAnswersThePlanWithTheEnginesXml()
    {
        Shell.NewPlan();
        HouseLayoutSolutionDto empty = Saved();
        Assert.Empty(empty.RoomList);
        // An empty plan's engine XML still parses, but it has no GaiaRoom element.
        Assert.Empty(XElement.Parse(empty.GaiaHouseSolutionDataString).Descendants("GaiaRoom"));
        // Runs on the same plan as the empty save above, so only the one new room is in it.
        HouseLayoutSolutionDto saved = Saved("CUserInterface fnCreateOneRoomByType 1");
        Assert.Equal(new[] { 1, 4, 4 }, new[] { saved.RoomList.Count, saved.WallList.Count, saved.PointList.Count });
        // The engine's XML holds the room once, with one GaiaPoint for each of the 4 corners.
        Assert.Equal(4, XElement.Parse(saved.GaiaHouseSolutionDataString).Descendants("GaiaRoom").Single().Descendants("GaiaPoint").Count());
        // Saving also leaves SaveClientSolutionPanel open.
        Assert.True(UIBaseManger.GetWindow<SaveClientSolutionPanel>().gameObject.activeSelf);
    }

    [Fact]
    public void SaveAsNewHouseGivesACopyUnderNewGuids()
    {
        HouseLayoutSolutionDto saved = SavedRoom();
        var copy = JsonMapper.ToObject<HouseLayoutSolutionDto>(Shell.Answer(Shell.Send("CUserInterface fnSaveAsNewHouse"), "_UserReturnSaveAsNewHouse"));
        Assert.Equal(saved.gUID, copy.originalGUID);
        Assert.NotEqual(saved.gUID, copy.gUID);
        // Save-as does not switch the open plan: the current data keeps the original GUID.
        Assert.Equal(saved.gUID, ShareMethods.currentProgramData.gUID);
        // RoomList may also carry rooms marked deleted, so only rooms with DeleteStatus 0 are
        // counted.
        Assert.Equal(1, copy.RoomList.Count(r => r.DeleteStatus == 0));
    }

    [Fact]
    public void SavedPlanLoadsBackIdentical()
    {
        HouseLayoutSolutionDto saved = SavedRoom();
        Load(saved);
        // The id comes from the PlayU3DData that Load sends, not from the saved plan.
        Assert.Equal(7, ShareMethods.currentProgramData.id);
        Assert.Single(AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms);
        HouseLayoutSolutionDto again = Saved();
        Assert.Equal(saved.gUID, again.gUID);
        // A second save after the round trip matches the first in rooms, walls, points and engine
        // XML.
        Assert.Equal(Plan(saved), Plan(again));
    }

    // The local database: a plan listed in FixHouseLayoutAutoUpload loads with new GUIDs for its rooms
    // and points (data and engine alike); a picture with no small image takes the one kept there.
    [Fact]
    public void LoadTakesFixesFromTheLocalDatabase()
    {
        HouseLayoutSolutionDto saved = SavedRoom();
        // A fresh solution GUID, so the row inserted below names only this plan.
        saved.gUID = Guid.NewGuid().ToString();
        // an opening between two walls, listed with each of them: both of its sides follow their walls' new GUIDs
        string hole = Guid.NewGuid().ToString();
        // opening[0] is the first wall's old GUID and opening[1] the second's; the hole refers to
        // the first as its wall and to the second as its back wall.
        var opening = new[] { saved.WallList[0].gUID, saved.WallList[1].gUID };
        foreach (RoomWallDto wall in saved.WallList.Take(2))
            wall.WallHoleList.Add(new RoomWallHoleDto { gUID = hole, doorProductID = "0", realSize = "900_240_2000", wallGUID = opening[0], backWallGUID = opening[1] });
        LocalDatabase("INSERT INTO FixHouseLayoutAutoUpload (SolutionGUID) VALUES (@p0)", saved.gUID);
        Load(saved);
        HouseLayoutSolutionDto again = Saved();
        Assert.Equal(saved.gUID, again.gUID);
        Assert.NotEqual(saved.RoomList[0].gUID, again.RoomList[0].gUID);
        // The engine's XML carries the room's new GUID as well, not only the data.
        Assert.Contains("GUID=\"" + again.RoomList[0].gUID + "\"", again.GaiaHouseSolutionDataString);
        Assert.Empty(again.PointList.Select(p => p.gUID).Intersect(saved.PointList.Select(p => p.gUID)));
        var newWalls = again.WallList.Take(2).Select(w => w.gUID).ToArray();
        Assert.DoesNotContain(opening[0], newWalls);
        // Both copies of the hole now point to the two walls' new GUIDs, in the same order as
        // before.
        Assert.All(again.WallList.Take(2), w => Assert.Equal(newWalls, new[] { w.WallHoleList.Single().wallGUID, w.WallHoleList.Single().backWallGUID }));

        // A second GUID that is not listed in FixHouseLayoutAutoUpload. This load only tests the
        // picture lookup.
        saved.gUID = Guid.NewGuid().ToString();
        string image = Guid.NewGuid().ToString();
        // An empty SmallImageUrl is what makes the load look the picture up by its GUID.
        saved.solutionTextures = new List<D3ProductScreenshotRelationshipDto> { new D3ProductScreenshotRelationshipDto { gUID = image, SmallImageUrl = "" } };
        LocalDatabase("INSERT INTO D3ProductScreenshotRelationshipDto (Guid, SmallImageUrl) VALUES (@p0, 'small.png')", image);
        Load(saved);
        Assert.Equal("small.png", ShareMethods.currentProgramData.solutionTextures.Single(t => t.gUID == image).SmallImageUrl);
    }

    internal static void LocalDatabase(string sql, string value)
    {
        // The SQLite connection type is looked up by name at run time.
        Type sqlite = Type.GetType("Mono.Data.Sqlite.SqliteConnection, Mono.Data.Sqlite");
        // Opens app.sqlite3 under the streaming assets folder. The using block closes the
        // connection when the statement is done.
        using (var db = (System.Data.IDbConnection)Activator.CreateInstance(sqlite, "URI=file:" + Application.streamingAssetsPath + "/app.sqlite3"))
        {
            db.Open();
            var cmd = db.CreateCommand();
            // The CREATE TABLE runs ahead of the caller's SQL in the same command, so the fix
            // table exists even in a new database. Other tables, such as
            // D3ProductScreenshotRelationshipDto, are not created here and must already exist.
            cmd.CommandText = "CREATE TABLE IF NOT EXISTS FixHouseLayoutAutoUpload (SolutionGUID TEXT); " + sql;
            var p = cmd.CreateParameter();
            // The caller's SQL can refer to its one value only as @p0.
            p.ParameterName = "@p0";
            p.Value = value;
            cmd.Parameters.Add(p);
            cmd.ExecuteNonQuery();
        }
    }

    // The save panel sends the plan to the web API: signed out, the server refuses and its message
    // shows; without a customer's name nothing is sent.
    [Fact]
    public void ServerSaveIsRefusedWhileSignedOut()
    {
        SavedRoom();
        var panel = UIBaseManger.GetWindow<SaveClientSolutionPanel>();
        try
        {
            // The empty title is refused by the panel itself, with its prompt for a customer's
            // name.
            Shell.Do(() => { panel.titleInput.text = ""; panel.saveBtn.onClick.Invoke(); });
            Assert.Equal("请输入客户称谓", Alert);
            Shell.Do(() => { panel.titleInput.text = "Ms Li"; panel.saveBtn.onClick.Invoke(); });
            // With a name, the request reaches the server, and the server's refusal is what shows.
            Assert.Equal("not signed in", Alert);
            Assert.True(panel.gameObject.activeSelf);
            // The loading overlay (the loading panel's first child) is hidden again after the
            // refusal.
            Assert.False(LoadingPanel.loadingPanel.transform.GetChild(0).gameObject.activeSelf);
        }
        finally { ZFTools.SetCurSelectClientDataJsonStr(string.Empty); }
    }

    // A new design from the personal centre asks for its customer first (SaveSolutionPanel, filled
    // with the current customer that the signed-in home page keeps): without a name nothing starts;
    // with one, the design opens for that customer under the picture's name.
    [Fact]
    public void NewDesignAsksForTheCustomerFirst()
    {
        Shell.Do(() => SceneManager.LoadScene("Scene_Personal"));
        var client = new ClientsResponseData { GUID = Guid.NewGuid().ToString(), Name = "Ms Li" };
        // The current customer is stored as JSON. The save panel takes its name from there.
        ZFTools.SetCurSelectClientDataJsonStr(JsonMapper.ToJson(client));
        Shell.Do(() => GameObject.Find("PersonalCanvas/PersonHomePanel/Bottom/DesignBtn").GetComponent<Button>().onClick.Invoke());
        SaveSolutionPanel panel = SaveSolutionPanel.Instance;
        try
        {
            Assert.True(panel.State);
            // The title field starts out filled with the stored customer's name.
            Assert.Equal("Ms Li", panel.titleInput.text);
            Shell.Do(() => { panel.titleInput.text = ""; panel.saveBtn.onClick.Invoke(); });
            Assert.Equal("请输入客户称谓", Alert);
            Assert.True(panel.State);
            Shell.Do(() => { panel.titleInput.text = "Ms Li"; panel.effectInput.text = "Plan A"; panel.saveBtn.onClick.Invoke(); });
            // The panel closes only once a name is given.
            Assert.False(panel.State);
            var open = JsonMapper.ToObject<PlayU3DData>(PCController.curHouseLayoutJson);
            // The open request carries the stored customer's GUID and the name from effectInput,
            // not the one from titleInput.
            Assert.Equal(new[] { client.GUID, "Plan A" }, new[] { open.ClientGUID, open.HouseLayoutSolutionName });
            Assert.Equal("Plan A", ShareMethods.currentProgramData.name);
        }
        finally { ZFTools.SetCurSelectClientDataJsonStr(string.Empty); }
    }

    [Fact]
    public void CloudRenderJsonDescribesThePlan()
    {
        SavedRoom();
        // Enters the 3D view first, then asks for the render JSON. It is read from the reply named
        // _UserCreateCloudRenderResultEnd.
        JsonData cloud = JsonMapper.ToObject(Shell.Answer(Shell.Send("CUserInterface fnGo3D", "CUserInterface fnGetCloudRenderJSON"), "_UserCreateCloudRenderResultEnd"));
        Assert.Equal(ShareMethods.currentProgramData.gUID, (string)cloud["GUID"]);
        // The one saved room gives 4 points and 4 walls, as in its save.
        Assert.Equal(new[] { 4, 4 }, new[] { cloud["Points"].Count, cloud["Walls"].Count });
    }

    // No render coins: nothing is submitted or added to the pictures, the server's message shows and
    // the 3D view leaves render mode.
    [Fact]
    public void RenderWhileUnpaidIsNotSubmitted()
    {
        SavedRoom();
        // The picture count before the render, to show that nothing is added.
        int pictures = ShareMethods.currentProgramData.solutionTextures.Count;
        var panel = UIBaseManger.GetWindow<StartRenderPanel>();
        Shell.Send("CUserInterface fnGo3D", "CUserInterface fnSetCloudRenderStatus 1");
        // The end reply is still sent when the render is refused, so Answer finds it.
        Assert.NotNull(Shell.Answer(Shell.Do(() => { panel.Open(""); panel.renderBtn.onClick.Invoke(); }), "_UserCreateCloudRenderResultEnd"));
        Assert.Equal("unpaid", Alert);
        Assert.Equal(pictures, ShareMethods.currentProgramData.solutionTextures.Count);
        Assert.False(panel.gameObject.activeSelf);
        // The 3D view's render flag is back to false.
        Assert.False(CHouse3D.cHouse3D.cloudRenderStatus);
    }

    [Fact]
    public void LicenceCodeSignInIsRefused()
    {
        string refused = null;
        // The callback writes ok, IsOperationSuccess and ErrorMessage into one string. If it never
        // runs, refused stays null and the assert below fails.
        Shell.Do(() => PCController.pcController.personBindLogin("13800000000", "LICENCE", "1234", (ok, data) => refused = ok + " " + data.IsOperationSuccess + " " + data.ErrorMessage));
        Assert.Equal("False False refused", refused);
        // A customer ID of 0 and empty user data mean that nothing from the refused sign-in was
        // stored.
        Assert.Equal(0, ZFTools.GetCustomerID());
        Assert.Equal(string.Empty, ZFTools.GetLoginD3UserDataJsonStr());
    }

    // The personal centre: sign-in by phone and registration without a code, and the factory edition's
    // licence code, are refused; the user stays signed out and sees the server's message.
    [Fact]
    public void SignInIsRefusedAndLeavesTheUserSignedOut()
    {
        Shell.Do(() => SceneManager.LoadScene("Scene_Personal"));
        try
        {
            Transform canvas = GameObject.Find("PersonalCanvas").transform;
            // Looks buttons up under the personal canvas by their path, spelled as in the scene
            // (for example "Bttom").
            Func<string, Button> button = path => canvas.Find(path).GetComponent<Button>();
            Shell.Do(() => button("HomePanel/Bttom/LoginBtn").onClick.Invoke());
            // A phone number with no code is refused by the login panel, and the panel stays open.
            canvas.Find("LoginPanel/Center/PhoneInput").GetComponent<InputField>().text = "13800000000";
            Shell.Do(() => button("LoginPanel/Center/LoginBtn").onClick.Invoke());
            Assert.Equal("phone number and code needed", Alert);
            Assert.True(canvas.Find("LoginPanel").gameObject.activeSelf);
            var factory = UIManger.Instance.OpenPanel<UltimateLoginPanel>();
            factory.phoneInput.text = "13800000000";
            // The factory edition's panel reaches the server and shows its refusal.
            Shell.Do(() => { factory.Open(); factory.loginBtn.onClick.Invoke(); });
            Assert.Equal("refused", Alert);
            Shell.Do(() => { button("LoginPanel/Top/CloseBtn").onClick.Invoke(); button("HomePanel/Bttom/RegisterBtn").onClick.Invoke(); });
            // The failure shows for the 3 seconds the panel asks for (90 frames of 1/30 s), then hides.
            GameObject tip = AlertGlobalTipPanel.Instance.tip;
            // Clicked outside Shell.Do, so the loop below runs frames itself until the tip
            // appears. It gives up after 600 tries of 5 ms each.
            button("RegisterPanel/Bottom/RegisterBtn").onClick.Invoke();
            for (int i = 0; i < 600 && !tip.activeSelf; i++) { System.Threading.Thread.Sleep(5); PlayerLoop.RunFrames(1); }
            // The registration panel shows the server's message followed by its own failure text.
            Assert.Equal("phone number and code needed注册失败", Alert);
            // 100 frames, more than the 90 the tip stays for, so it is hidden by the check below.
            PlayerLoop.RunFrames(100);
            Assert.False(tip.activeSelf);
            Shell.Do(() => { });
            Assert.False(LoadingPanel.loadingPanel.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal(0, ZFTools.GetCustomerID());
            Assert.Equal(string.Empty, ZFTools.GetLoginD3UserDataJsonStr());
        }
        finally { Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout")); }
    }

    // Billing: the render coin account shows a balance of 0; the membership's price list gets none and its
    // own tip shows; buying a membership gets no payment code, the server's message shows instead.
    [Fact]
    public void MembershipAndRenderCoinsAreUnpaid()
    {
        Shell.Do(() => SceneManager.LoadScene("Scene_Personal"));
        // What a sign-in keeps of the user, for the membership page to show (the server still refuses).
        ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(new MutilDeviceLoginReponseResultData { NickName = "Li", PhoneNumber = "13800000000", LicenseCode = "L-1" }));
        try
        {
            Transform home = GameObject.Find("PersonalCanvas/PersonHomePanel").transform;
            Shell.Do(() => home.Find("Center/BasicInfoPanel/Scroll View/Viewport/Content/RendeBtn").GetComponent<Button>().onClick.Invoke());
            var coins = UIManger.Instance.OpenPanel<RenderMangerPanel>();
            Assert.True(coins.gameObject.activeSelf);
            // The render coin balance shows 0.
            Assert.Equal("0", coins.ownText.text);
            Shell.Do(() => UIManger.Instance.OpenPanel<CustomerDataInfoPanel>().vipBtn.onClick.Invoke());
            Assert.True(VipPanel.Instance.VipUI.activeSelf);
            // The tip is the panel's own fixed text, followed by the price count (0) and the
            // server's error.
            Assert.Equal("会员价格获取失败，请重新尝试。count = 0 error = unpaid", UIManger.Instance.OpenPanel<TipsPanel>().text.text);
            Shell.Do(() => VipPanel.Instance.BuyBtn.onClick.Invoke());
            Assert.Equal("unpaid", UIManger.Instance.OpenPanel<TipsPanel>().text.text);
            // The failed purchase leaves the user without membership.
            Assert.False(ZFTools.IsVip);
        }
        finally
        {
            // Clears the stored user so later tests start signed out.
            ZFTools.SetLoginD3UserDataJsonStr(string.Empty);
            Shell.Do(() => SceneManager.LoadScene("Scene_HouseLayout"));
        }
    }
}
