using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The 3D view (its camera settings, what lands under a screen point, the lights, a material per surface) and the
/// design scene's panels: the mini model's materials, the picture library and its QR codes, the 3D menu, the
/// quotation and its PDF.
/// </summary>
public class ScenePanelsTests
{
    // Where the ray through a screen pixel meets the floor (y 0, or the height given), in plan units.
    static Vector2 FloorUnder(string pixel, float height = 0)
    {
        string[] xy = pixel.Split('_');
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(new Vector3(float.Parse(xy[0]), float.Parse(xy[1])));
        Vector3 at = ray.GetPoint((height - ray.origin.y) / ray.direction.y) * ShareMethods.exceptNum;
        return new Vector2(at.x, at.z);
    }

    static void At(Vector2 expected, string coordinate)
    {
        string[] xz = coordinate.Split('_');
        Assert.Equal(expected.x, float.Parse(xz[0]), 0);
        Assert.Equal(expected.y, float.Parse(xz[1]), 0);
    }

    // A plain picture of one colour, as a file the program loads.
    internal static string Picture(string name, Color color)
    {
        var t = new Texture2D(2, 2);
        t.SetPixels(Enumerable.Repeat(color, 4).ToArray());
        string png = System.IO.Path.Combine(System.IO.Path.GetTempPath(), name + ".png");
        File.WriteAllBytes(png, t.EncodeToPNG());
        return "file://" + png;
    }

    // A product of a category (its mark: 墙纸, 地砖 ...) with one picture, in the catalogue.
    static void Product(int id, string mark, string picture)
    {
        PCDatabase.pcDatabase.insertCategoryProperties(new List<CategoryConfigResponseDataCategoryConfig> { new CategoryConfigResponseDataCategoryConfig { ID = id + 1, Mark = mark, CategoryIDText = (id + 1).ToString() } });
        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(new List<ServiceResponseProductData> { new ServiceResponseProductData {
            ID = id, CategoryID = id + 1, Name = mark, ImageURL = "none.png", SmallImageURL = "none.png", CanUseIn3D = true,
            Models = new List<ServiceResponseProductModelData> { new ServiceResponseProductModelData { ID = id + 2, Length = 600, Width = 600, Height = 10,
                Textures = new List<ServiceResponseProductModelTextureData> { new ServiceResponseProductModelTextureData { ID = id + 3, ImageU3DUrl = picture } } } } } }, false);
    }

    static readonly Color None = new Color(0, 0, 0, 0);

    // The colour of the picture a surface shows (None: no picture).
    static Color Shown(Renderer r)
    {
        Texture2D t = r.material.mainTexture as Texture2D;
        return t == null ? None : t.GetPixel(0, 0);
    }

    // The texts of a PDF's pages ("|" after each): the glyphs of their strings read back through the fonts' ToUnicode maps.
    static string Text(string pdf)
    {
        var reader = new PdfReader(pdf);
        var map = new Dictionary<int, char>();
        for (int i = 1; i < reader.XrefSize; i++)
        {
            var stream = reader.GetPdfObject(i) as PrStream;
            if (stream != null && stream.Get(PdfName.Subtype) == null)
                foreach (Match m in Regex.Matches(Encoding.ASCII.GetString(PdfReader.GetStreamBytes(stream)), "<(\\w{4})><\\w{4}><(\\w{4})>"))
                    map[Convert.ToInt32(m.Groups[1].Value, 16)] = (char)Convert.ToInt32(m.Groups[2].Value, 16);
        }
        var text = new StringBuilder();
        for (int n = 1; n <= reader.NumberOfPages; n++)
        {
            var parser = new PdfContentParser(new PrTokeniser(reader.GetPageContent(n)));
            for (IList<PdfObject> ops; (ops = parser.Parse(null)).Count > 0;)
                foreach (PdfString s in ops.OfType<PdfString>())
                {
                    byte[] b = s.GetBytes();
                    for (int i = 0; i + 1 < b.Length; i += 2) text.Append(map.TryGetValue(b[i] << 8 | b[i + 1], out char c) ? c : '?');
                    text.Append('|');
                }
        }
        return text.ToString();
    }

    // What a sign-in keeps of the user and the customer chosen for the design (the quotation shows both).
    static void SignedIn(bool signedIn)
    {
        ZFTools.SetLoginD3UserDataJsonStr(signedIn ? JsonMapper.ToJson(new MutilDeviceLoginReponseResultData { NickName = "Li", PhoneNumber = "13800000000", CompanyName = "Home" }) : string.Empty);
        ZFTools.SetCurSelectClientDataJsonStr(signedIn ? JsonMapper.ToJson(new ClientsResponseData { Name = "Wang", ContactName = "Wang", PhoneNumber = "13900000000" }) : string.Empty);
    }

    [Fact]
    public void CameraSettingsShowTheCodesValuesAndSetTheCamera()
    {
        Shell.RoomIn3D();
        Camera camera = GlobalObject.camera3D;
        Assert.Equal(new[] { 60f, 0.3f, 1.4f }, new[] { camera.fieldOfView, camera.nearClipPlane, GlobalObject.camera3DTarget.transform.localPosition.y });
        Shell.Do(() => UIBaseManger.GetWindow<StartRenderPanel>().cameraBtn.onClick.Invoke());
        var panel = UIBaseManger.GetWindow<CameraSettingPanel>();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(new[] { "60°", "0.3m", "1.4m" }, new[] { panel.fovText.text, panel.clipText.text, panel.disText.text });
        Shell.Do(() => panel.fovSlider.value = 75);
        Assert.Equal(75f, camera.fieldOfView);
        Shell.Do(() => panel.resetBtn.onClick.Invoke());
        Assert.Equal(60f, camera.fieldOfView);
    }

    // The design opened on its plan, a room 10 m long seen whole from above (the bird's eye view), then left: the zoom
    // slider stands at the camera's distance, past the plan's range that the slider had before.
    [Fact]
    public void ZoomSliderOfTheBirdsEyeViewStandsAtTheCamerasDistance()
    {
        Shell.NewPlan();
        Shell.Do(() => UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_HouseLayout"));
        Shell.NewRoom();
        DrawRoomScript.drawRoomScript.weldefenGObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, Shell.Engine.Result.CurrentRoom.Walls[0].GUID);
        Shell.Send("CUserInterface fnModify2dWall {\"methodType\":\"sure_WallAndPoint\",\"paramsAry\":{\"length\":10000}}", "CUserInterface fnFreeDrawBirdEyeView");
        Assert.Equal(12f, GlobalObject.camera3D.GetComponent<TBOrbit>().IdealDistance, 3);
        Assert.Equal(12f, UIBaseManger.GetWindow<SetCameraScalePanel>().slider.value, 3);
        Shell.Send("CUserInterface fnCommonFromIOS Return_3D");
    }

    [Fact]
    public void ChairDroppedAtAPixelLandsOnTheFloorUnderIt()
    {
        Shell.NewRoom();
        HouseTests.StoreChair();
        Shell.Send("CUserInterface fnGo3D", "CUserInterface fnDragProduce3DStart " + HouseTests.Chair);
        Vector2 floor = FloorUnder("960_300");
        var output = Shell.Send("CUserInterface fnMoveingProduce3D 960_300", "CUserInterface fnDragProduce3DEnd " + HouseTests.Chair + "_960_300");
        Assert.Equal("false", Shell.Answer(output, "_UserDragProDontAddLocal"));
        At(floor, ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.DeleteStatus == 0).coordinate);
    }

    // The mouse on the 3D view, as the start's lines play it: a drag across it turns the camera round the house (0.2° a
    // pixel), and back; a tap, a long press and a double tap on nothing (over the house) choose nothing and raise nothing.
    [Fact]
    public void DragOnThe3DViewTurnsTheCameraAndTapsOnNothingChooseNothing()
    {
        Shell.RoomIn3D();
        TBOrbit orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
        float yaw = orbit.IdealYaw;
        Shell.Send("drag 300 600 700 600");
        Assert.Equal(yaw + 80, orbit.IdealYaw, 3);
        Shell.Send("drag 700 600 300 600");
        Assert.Equal(yaw, orbit.IdealYaw, 3);
        var output = Shell.Send("tap 1900 970", "longpress 1900 970", "doubletap 1900 970");
        Assert.Equal(new[] { "> UnityToPC _UserTwoClickCloseToIOSUI 3" }, output.Where(l => l.StartsWith(">") || l.StartsWith("Exception")).Distinct());
    }

    // Two spots set at two pixels land on the floor under them; one double-tapped opens its panel and moves in x, but
    // not out of the room's light area. The room's panel light opens its own panel.
    [Fact]
    public void LightsLandUnderTheirPixelsOpenTheirPanelsAndMoveInsideTheRoom()
    {
        Shell.RoomIn3D();
        Shell.Send("CUserInterface fnOpenOrCloseAddLight Open");
        // The pixels over two points of the floor; the second outside the room panel light's square, so that a double tap
        // meets no light behind it (the program takes the first light in the scene's order).
        foreach (var point in new[] { new Vector3(-1.5f, 0, 1), new Vector3(2.1f, 0, -0.5f) })
        {
            Vector3 over = GlobalObject.camera3D.WorldToScreenPoint(point);
            string pixel = Mathf.Round(over.x) + "_" + Mathf.Round(over.y);
            Vector2 floor = FloorUnder(pixel, -0.01f);   // the light area lies just under the floor
            Shell.Send("CUserInterface fnAddLight {\"LightType\":\"10" + (point.x > 0 ? 2 : 1) + "\",\"pos\":\"" + pixel + "\",\"brightness\":80,\"color\":\"255_200_100\"}");
            At(floor, Shell.LiveRoom().addLightList.Last().coordinate);
        }
        LightDto spot = Shell.LiveRoom().addLightList.Last();
        Shell.Touch("doubletap", GlobalObject.lightsParent.transform.Find(spot.GUID).GetChild(0).position);
        Assert.Equal("矩形射灯", UIBaseManger.GetWindow<ClickLightPanel>().nameText.text);
        string move = "CUserInterface fnWeiTiaoLight {\"GUID\":\"" + spot.GUID + "\",\"type\":1,\"zhouXiang\":\"x\",\"action\":\"add\",\"num\":";
        float x = float.Parse(spot.coordinate.Split('_')[0]);
        Shell.Send(move + "50}");
        Assert.Equal(x + 50 / ShareMethods.furnitureScale, float.Parse(spot.coordinate.Split('_')[0]), 2);
        string at = spot.coordinate;
        Shell.Send(move + "50000}");
        Assert.Equal(at, spot.coordinate);
        LightDto room = Shell.LiveRoom().addLightList.First();
        Shell.Touch("doubletap", GlobalObject.lightsParent.transform.Find(room.GUID).GetChild(0).position);
        Assert.Equal("方形面光", UIBaseManger.GetWindow<ClickMianGuangPanel>().nameText.text);
        Shell.Send("CUserInterface fnOpenOrCloseAddLight Close");
    }

    [Fact]
    public void WallpaperOnAWallAndTileOnTheFloorStayOnTheirSurfaces()
    {
        Shell.RoomIn3D();
        Product(910100, "墙纸", Picture("wallpaper", Color.red));
        Product(910200, "地砖", Picture("tile", Color.blue));
        RoomWallDto papered = DecorationTests.FarWall();
        var loads = DownloadAndCreateAssect.downloadAndCreateAssect;
        Shell.Drop(910100, Shell.FaceA(papered));
        Shell.WaitWhile(() => loads.waitingLoadDic.Count > 0);
        Shell.Drop(910200, new Vector3(0.3f, 0, 0.2f));
        Shell.WaitWhile(() => loads.waitingLoadDic.Count > 0);
        foreach (RoomWallDto wall in Shell.LiveRoom().WallGUIDList.Select(ShareMethods.GetWallDataByGUID))
            Assert.Equal(wall == papered ? Color.red : None, Shown(ShareMethods.GetSubGameObjectBySubName(ShareMethods.getWallObjectByGUID(wall.gUID), "WallMesh_A").GetComponent<Renderer>()));
        Assert.Equal(Color.blue, Shown(GameObject.Find(Shell.LiveRoom().gUID + "_3DFloor").GetComponent<Renderer>()));
        Assert.Equal(None, Shown(GameObject.Find(Shell.LiveRoom().gUID + "_3DCeil").GetComponent<Renderer>()));
    }

    // A product's model in 3D (its bundle can't be read here: an object of two materials stands in, chosen as a loaded
    // model is): the panel lists its two parts; completing closes it. The stand-in goes as it completes: 0.2 s later the
    // program taps the product's loaded model again, and finding none it taps under the pointer (left by an earlier test over
    // the ceiling, that tap opened ceiling drawing; in a session the pointer is on this button and the tap is ignored).
    [Fact]
    public void MiniModelMaterialPanelListsTheModelsPartsAndCompletes()
    {
        Shell.RoomIn3D();
        Product(930100, "椅子", "chair.png");
        Shell.Drop(930100, new Vector3(0.5f, 0, 0.5f));
        var model = new GameObject(Shell.LiveRoom().RoomProductDtoGUIDList.Last() + "_3DProduct");
        var part = new GameObject("part");
        part.transform.SetParent(new GameObject("model").transform);
        part.transform.parent.SetParent(model.transform);
        part.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "wood" }, new Material(Shader.Find("Standard")) { name = "cloth" } };
        CHouse3D.cHouse3D.currentChooseProduct = model;
        Assert.DoesNotContain(Shell.Send("CUserInterface fnEditMiniModelMaterial"), l => l.StartsWith("Exception"));
        MiniModelMaterialPanel panel = HouseUIManger.Instance.MiniMatPanel;
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(new[] { "部位1", "部位2" }, panel.matTransParent.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponentInChildren<Text>().text));
        Assert.NotNull(Shell.Answer(Shell.Do(() => { panel.completeBtn.onClick.Invoke(); GameObject.Destroy(model); }), "_UserMiniModelMaterialComplete"));
        Assert.False(panel.gameObject.activeSelf);
    }

    // A chair of the id dropped in a new room seen in 3D, its model stood in by a model object (model) whose
    // one part holds materials of the names given: the chair's data.
    static RoomProductDto ModelOfChairDropped(int id, out GameObject model, out GameObject part, params string[] materials)
    {
        Shell.RoomIn3D();
        Product(id, "椅子", "chair.png");
        Shell.Drop(id, new Vector3(0.5f, 0, 0.5f));
        RoomProductDto product = ShareMethods.GetProductDataByGUID(Shell.LiveRoom().RoomProductDtoGUIDList.Last());
        model = new GameObject(product.gUID + "_3DProduct");
        part = new GameObject("part");
        part.transform.SetParent(new GameObject("model").transform);
        part.transform.parent.SetParent(model.transform);
        part.AddComponent<MeshRenderer>().sharedMaterials = materials.Select(m => new Material(Shader.Find("Standard")) { name = m }).ToArray();
        return product;
    }

    // A model's saved material changes put on it again, as when its model has loaded, where two parts took the same
    // material picture: both parts show the picture, not only the last one.
    [Fact]
    public void ModelPartsSavedWithOneMaterialPictureBothShowIt()
    {
        RoomProductDto product = ModelOfChairDropped(930110, out GameObject model, out GameObject part, "wood", "cloth");
        string picture = Picture("walnut", new Color32(102, 51, 153, 255));
        Material[] parts = part.GetComponent<Renderer>().materials;
        product.miniModelChangeMat = parts.Select(m => new RoomProductMiniModelChangeMat { subModelMatName = m.name, DiffuseUrl = picture,
            deffaultSizeWidth = 700, deffaultSizeHeight = 700, sizeWidth = 700, sizeHeight = 700 }).ToList();
        Shell.Do(() => new MiniModelChangeMaterial().setMiniModelMatByData(model, product.miniModelChangeMat, product.productID, true));
        Shell.WaitWhile(() => parts.Any(m => m.mainTexture == null));
        Assert.Equal(new[] { new Color32(102, 51, 153, 255), new Color32(102, 51, 153, 255) }, parts.Select(m => m.mainTexture == null ? new Color32() : (Color32)((Texture2D)m.mainTexture).GetPixel(0, 0)));
        GameObject.Destroy(model);
    }

    // A part's saved material moved from the materials panel, no library material clicked since the panel opened: the
    // part keeps its material's default size, the one its sizes are scaled against.
    [Fact]
    public void SavedMaterialMovedInThePanelKeepsItsDefaultSize()
    {
        RoomProductDto product = ModelOfChairDropped(930120, out GameObject model, out GameObject part, "wood");
        var saved = new RoomProductMiniModelChangeMat { subModelMatName = part.GetComponent<Renderer>().materials[0].name, DiffuseUrl = Picture("oak", new Color(1, 1, 0, 1)),
            deffaultSizeWidth = 1400, deffaultSizeHeight = 1400, sizeWidth = 1400, sizeHeight = 1400 };
        product.miniModelChangeMat = new List<RoomProductMiniModelChangeMat> { saved };
        CHouse3D.cHouse3D.currentChooseProduct = model;
        Shell.Send("CUserInterface fnEditMiniModelMaterial");
        MiniModelMaterialPanel panel = HouseUIManger.Instance.MiniMatPanel;
        Shell.Do(() => panel.upBtn.onClick.Invoke());
        Assert.Equal(0.5, saved.texOffsetX, 3);
        Assert.Equal(new[] { 1400, 1400 }, new[] { saved.deffaultSizeWidth, saved.deffaultSizeHeight });
        Shell.Do(() => { panel.completeBtn.onClick.Invoke(); GameObject.Destroy(model); });
    }

    // The 3D menu's buttons: the render stops at its unpaid answer (the membership offer, its prices refused in the
    // design scene's own tips), the pictures captured fill the library, the design is saved, the quotation opens.
    [Fact]
    public void MenuIn3DRendersOnlyWithMembershipAndOpensItsPanels()
    {
        Shell.RoomIn3D();
        SignedIn(true);
        try
        {
            var right = UIBaseManger.GetWindow<RightBottomPanel>();
            Shell.Do(() => right.menuBtn.onClick.Invoke());
            RightBottom3DPanel menu = right.menu3dPanel.GetComponent<RightBottom3DPanel>();
            Assert.True(menu.gameObject.activeSelf);
            Assert.DoesNotContain(Shell.Do(() => menu.renderBtn.onClick.Invoke()), l => l.Contains("Exception"));
            Assert.True(VipPanel.Instance.VipUI.activeSelf);
            Assert.Equal("会员价格获取失败，请重新尝试。count = 0 error = unpaid", UIManger.Instance.OpenPanel<TipsPanel>().text.text);
            Assert.False(UIBaseManger.GetWindow<RenderImageTypePanel>().gameObject.activeSelf);
            Assert.NotNull(Shell.Answer(Shell.Do(() => menu.captureBtn.onClick.Invoke()), "_UserCaptureEffectPictureEnd"));
            Shell.Do(() => menu.captureBtn.onClick.Invoke());
            Shell.Do(() => menu.libraryBtn.onClick.Invoke());
            var library = UIBaseManger.GetWindow<PictureLibraryPanel>();
            Assert.True(library.gameObject.activeSelf);
            Assert.Equal(2, library.pictureParent.childCount);
            Assert.NotNull(Shell.Answer(Shell.Do(() => menu.saveBtn.onClick.Invoke()), "_UserHouseSaveToDataBase"));
            Assert.NotNull(Shell.Answer(Shell.Do(() => menu.quotaionBtn.onClick.Invoke()), "_UserFnGetPrintData"));
            Assert.True(QuotationOrderPanel.Instance.gameObject.activeSelf);
        }
        finally { SignedIn(false); }
    }

    // A picture captured, opened from the library and shared: its QR code reads back as the picture's address.
    [Fact]
    public void PictureFromTheLibrarySharedAsAQrCodeOfItsAddress()
    {
        Shell.RoomIn3D();
        Shell.Send("CUserInterface fnProCaptureEffectPicture", "CUserInterface fnEffectPictureLibrary PhotoList");
        Transform row = UIBaseManger.GetWindow<PictureLibraryPanel>().pictureParent.GetChild(0);
        Shell.Do(() => row.GetComponent<PictureLibraryNode>().button.onClick.Invoke());
        Shell.Do(() => UIBaseManger.GetWindow<PictureDetailPanel>().shareBtn.onClick.Invoke());
        Assert.True(QrCodeManger.Instance.gameObject.activeSelf);
        var code = (Texture2D)QrCodeManger.Instance.image.texture;
        Color32[] pixels = code.GetPixels32();
        byte[] gray = Enumerable.Range(0, pixels.Length).Select(i => pixels[(code.height - 1 - i / code.width) * code.width + i % code.width].r).ToArray();
        var read = new ZXing.BarcodeReaderGeneric().Decode(new ZXing.RGBLuminanceSource(gray, code.width, code.height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8));
        Assert.Equal(row.GetComponent<PictureLibraryNode>().imagePath, read.Text);
    }

    // The cloud panorama's share pressed before the panel was given its picture, or given an empty address, asks
    // nothing of the server and leaves no loading panel open over the design.
    [Fact]
    public void CloudPanoramaSharedWithoutItsPictureLeavesNoLoadingOpen()
    {
        Shell.RoomIn3D();
        var panel = new GameObject("CloudPanoramaPanel").AddComponent<CloudPanoramaPanel>();
        panel.closeBtn = new GameObject("closeBtn").AddComponent<Button>();
        panel.shareBtn = new GameObject("shareBtn").AddComponent<Button>();
        panel.Init();
        Shell.Do(() => panel.shareBtn.onClick.Invoke());
        Assert.False(LoadingPanel.loadingPanel.transform.GetChild(0).gameObject.activeSelf);
        panel.InitializeUrl(string.Empty, Shell.LiveRoom().gUID, ShareMethods.currentProgramData.gUID, "image");
        Shell.Do(() => panel.shareBtn.onClick.Invoke());
        Assert.False(LoadingPanel.loadingPanel.transform.GetChild(0).gameObject.activeSelf);
        GameObject.Destroy(panel.gameObject);
    }

    // The quotation of two products: their total and its 30% / 70% split; its PDF, where the user picks a folder,
    // holds them (no folder picked: nothing is written).
    [Fact]
    public void QuotationOfTwoProductsShowsTheirTotalAndItsPdfHoldsIt()
    {
        Shell.RoomIn3D();
        LayoutAndQuoteTests.Priced(Shell.LiveRoom().gUID, "920001", "920002");
        LayoutAndQuoteTests.Font();
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        SignedIn(true);
        try
        {
            Shell.Send("CUserInterface fnGetPrintData");
            QuotationOrderPanel panel = QuotationOrderPanel.Instance;
            Shell.WaitWhile(() => panel.GetComponentsInChildren<QuotationButtonNode>().Any(row => row.image.texture == null));
            Assert.Equal(1500.5, panel.TotalCount, 3);
            Assert.Equal(new[] { "￥1500.50", "￥450.15", "￥1050.35" }, new[] { panel.amountText, panel.depositText, panel.balanceText }.Select(t => t.text.Replace("<color=red>", "").Replace("</color>", "")));
            Assert.Contains("dontSave", Shell.Do(() => panel.exportPdf.onClick.Invoke()));
            Environment.SetEnvironmentVariable("FILE_DIALOG_PATH", folder);
            Shell.Do(() => panel.exportPdf.onClick.Invoke());
            string text = Text(Directory.GetFiles(folder, "Wang-*.pdf").Single());
            Assert.All(new[] { "1500.5", "450.15", "1050.35", "Sofa", "Table" }, s => Assert.Contains(s, text));
        }
        finally
        {
            Environment.SetEnvironmentVariable("FILE_DIALOG_PATH", null);
            SignedIn(false);
        }
    }

    // The quotation of the sofa and the table, changed first, opened from the design: each group's title and rows.
    static string[] Quotation(Action<List<RoomProductDto>> change)
    {
        Shell.RoomIn3D();
        LayoutAndQuoteTests.Priced(Shell.LiveRoom().gUID, "920001", "920002");
        change(ShareMethods.currentProgramData.RoomProductDtoList);
        SignedIn(true);
        try
        {
            Assert.DoesNotContain(Shell.Send("CUserInterface fnGetPrintData"), l => l.Contains("Exception"));
            return QuotationOrderPanel.Instance.GetComponentsInChildren<QuotationProductNode>().Select(n => n.title.text + ":" +
                string.Join(",", n.GetComponentsInChildren<QuotationButtonNode>().Select(b => b.nameInput.text).Where(t => t != ""))).Where(g => !g.StartsWith(":")).ToArray();
        }
        finally
        {
            SignedIn(false);
            Shell.Do(() => QuotationOrderPanel.Instance.Close());
        }
    }

    // A product outside the rooms (no room GUID) is listed in the intent box (意向框), the room's apart.
    [Fact]
    public void QuotationListsAProductOutsideTheRoomsInTheIntentBox()
    {
        Assert.Equal(new[] { "意向框:Table", "未命名:Sofa" }, Quotation(products => products.Last().RoomDtoGuid = null));
    }

    // A product with no price ID is listed with the others.
    [Fact]
    public void QuotationListsAProductWithNoPriceId()
    {
        Assert.Equal(new[] { "未命名:Sofa,Table" }, Quotation(products => products.Last().productPriceID = string.Empty));
    }

    // The product menu as the user opens it: a first-level entry lists its catalogue products (stored locally), and
    // an item dragged onto the plan places that product at the pixel it is let go on; an empty page shows no item.
    [Fact]
    public void ProductMenuListsTheCatalogueAndAnItemDraggedOntoThePlanIsPlaced()
    {
        Shell.NewRoom();
        Shell.Send("click PCCanvas/MenuListManger/previousParent/0");
        Transform list = UIBaseManger.GetWindow<MenuListManger>().productParent;
        Assert.Equal(new[] { "Oak bed", "Oak wardrobe", "Fabric sofa", "Oak tea table" }, list.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponentInChildren<Text>().text));
        Assert.Equal("Oak bed", PCDatabase.pcDatabase.GetProduct(new List<int> { 1001 }).Single().Name);
        Assert.Equal("false", Shell.Answer(Shell.Send("drag PCCanvas/MenuListManger/productParent/0 1060 540"), "_UserDragProDontAddLocal"));
        Assert.Equal("100_50", string.Join("_", Shell.LiveRoom().RoomProductDtoGUIDList.Select(ShareMethods.GetProductDataByGUID).Single(p => p.productID == "1001").coordinate.Split('_').Select(v => Math.Round(float.Parse(v)))));
    }

    // A product let go outside the rooms is refused, and the plan takes the next tap (the drag's pause is lifted).
    [Fact]
    public void ProductLetGoOutsideTheRoomsIsRefusedAndThePlanTakesTheNextTap()
    {
        Shell.NewRoom();
        Shell.Send("click PCCanvas/MenuListManger/previousParent/0");
        Assert.Equal("true", Shell.Answer(Shell.Send("drag PCCanvas/MenuListManger/productParent/0 100 100"), "_UserDragProDontAddLocal"));
        Assert.Equal("2", Shell.Answer(Shell.Send("tap 960 540"), "_UserTwoClickCloseToIOSUI"));
    }
}
