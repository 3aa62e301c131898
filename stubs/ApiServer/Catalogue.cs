// Stand-in for the web API's catalogue side (part of ApiServer): what it serves is read from one data file,
// catalogue/catalogue.json beside the program, in the shapes the callers read: menus, product categories
// and their CategoryConfig, products (listed, searched, filtered and paged as asked; summaries, details,
// recommended, mini), material categories and materials, AI room types and rooms, communities and their
// house types, logos, company introductions, reminders. Its "files" (an AI room's plan, a house type's plan)
// and the pictures in catalogue/ are served at /catalogue/<name>; "/catalogue/..." in the data is this
// server's address. Model bundles are not held: their addresses answer 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

public static partial class ApiServer
{
    static readonly string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue");
    static JObject data;

    static JObject Data
    {
        get
        {
            if (data == null)
            {
                data = JObject.Parse(File.ReadAllText(Path.Combine(folder, "catalogue.json")));
                foreach (JValue v in data.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.String && ((string)v).StartsWith("/catalogue/")).ToList())
                    v.Value = host + v;
            }
            return data;
        }
    }

    static IEnumerable<JObject> List(string name) { return Data[name].Cast<JObject>(); }

    static IEnumerable<JObject> Products() { return List("products"); }

    // A picture of the catalogue folder or one of the data's files.
    static bool Catalogued(string name, out byte[] file)
    {
        JToken content = Data["files"][name];
        file = content != null ? Encoding.UTF8.GetBytes(content.ToString(Newtonsoft.Json.Formatting.None)) : File.Exists(Path.Combine(folder, name)) ? File.ReadAllBytes(Path.Combine(folder, name)) : null;
        return file != null;
    }

    // A product as the account sees it (marked when it is a favourite).
    static JObject Product(Account a, JObject p)
    {
        var product = (JObject)p.DeepClone();
        product["IsCustomerFavorite"] = a != null && a.Favourites.Contains("1:" + Str(p, "ID"));
        return product;
    }

    // A category and the categories above it.
    static IEnumerable<int> Lineage(int category)
    {
        for (JObject c = List("categories").FirstOrDefault(x => Int(x, "ID") == category); c != null; c = List("categories").FirstOrDefault(x => Int(x, "ID") == Int(c, "ParentID")))
            yield return Int(c, "ID");
    }

    static JObject Menu(IEnumerable<JToken> menus, int id)
    {
        foreach (JObject m in menus)
        {
            JObject found = Int(m, "ID") == id ? m : Menu(m["SubMenus"] ?? new JArray(), id);
            if (found != null) return found;
        }
        return null;
    }

    // The products a GetProductsRequestData asks for: of a menu (its categories), of categories, by key, material,
    // style, brand, series, price, shown in 3D, the account's favourites.
    static IEnumerable<JObject> Asked(Call c)
    {
        JObject q = c.Dto;
        Account a = Who(c);
        JObject menu = q["ClientMenuID"] == null || q["ClientMenuID"].Type == JTokenType.Null ? null : Menu(Data["menus"], Int(q, "ClientMenuID"));
        var categories = (q["ProductCategoryCIDs"] as JArray ?? new JArray()).Concat(menu?["CategoryIDs"] ?? new JArray()).Select(x => (int)x).ToList();
        string key = Str(q, "SearchKey");
        double from = (double?)q["FromPrice"] ?? 0, to = (double?)q["ToPrice"] ?? 0;
        return Products().Where(p => (menu == null && categories.Count == 0 || Lineage(Int(p, "CategoryID")).Intersect(categories).Any())
            && ((Str(p, "Name") + " " + Str(p, "Title")).IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0 || Str(p, "ID") == key)
            && new[] { "Meterial", "Style", "BrandName", "SeriesName" }.All(f => Str(q, f).Length == 0 || Str(q, f) == Str(p, f))
            && (double)p["DefaultFinallyPrice"] >= from && (to <= 0 || (double)p["DefaultFinallyPrice"] <= to)
            && ((bool?)q["isShowIn3D"] != true || (bool)p["CanUseIn3D"])
            && ((bool?)q["IsOlnyCustomerFavorite"] != true || a != null && a.Favourites.Contains("1:" + Str(p, "ID"))))
            .Select(p => Product(a, p));
    }

    static JArray ByCategory(IEnumerable<JObject> products, Func<IGrouping<int, JObject>, JToken> item)
    {
        return new JArray(products.GroupBy(p => Int(p, "CategoryID")).Select(item));
    }

    static void CatalogueCalls()
    {
        calls["GetClientMenuMateData"] = c => Ok(Data["menus"]);
        calls["GetProductCategoryABCs"] = c => Ok(Data["categories"]);
        calls["GetCategoryConfig"] = c => JObject.FromObject(new { CategoryConfig = Data["categoryConfig"], ActionResult = new { Result = "Success", Message = "" } });
        calls["GetProducts"] = calls["GetProductSummaries"] = c => Ok(Page(Asked(c), c.Dto, "Products"));
        calls["GetProductDetails"] = c =>
        {
            Account a = Who(c);
            var found = c.Dto["ProductIDs"].Select(id => Products().FirstOrDefault(p => Str(p, "ID") == (string)id)).Where(p => p != null).Select(p => Product(a, p)).ToList();
            // None of the products asked for is held: refused with its reason, which the callers show.
            return found.Count > 0 ? Ok(new { RecordCount = found.Count, Products = found }) : Fail("no such product");
        };
        calls["GetRecommedingProducts"] = c =>
        {
            JObject of = Products().FirstOrDefault(p => Int(p, "ID") == Int(c.Dto, "ProductID"));
            // Its callers read prices as plain numbers here: the price records stay out.
            var like = Products().Where(p => of != null && p != of && Int(p, "CategoryID") == Int(of, "CategoryID")).Select(p => Product(Who(c), p))
                .Select(p => { foreach (string f in new[] { "Prices", "PriceDetails", "PriceOptions", "PriceOptionDetails" }) p.Remove(f); return p; });
            return Ok(Page(like, c.Dto, "Products"));
        };
        calls["GetCustomerMiniProducts"] = c => Ok(Page(Products().Where(p => (bool?)p["IsMiniVersion"] == true).Select(p => Product(Who(c), p)), c.Dto, "Products"));
        calls["GetProductCategoryMetaData"] = c =>
        {
            JObject menu = Menu(Data["menus"], Int(c.Dto, "ClientMenuID"));
            var products = Products().Where(p => menu == null || Lineage(Int(p, "CategoryID")).Intersect(menu["CategoryIDs"].Select(x => (int)x)).Any()).ToList();
            Func<string, JArray> names = f => ByCategory(products, g => new JObject { ["CategoryID"] = g.Key, ["Names"] = new JArray(g.Select(p => Str(p, f)).Where(n => n.Length > 0).Distinct()) });
            return Ok(new JObject
            {
                ["Styles"] = names("Style"), ["BrandNames"] = names("BrandName"), ["Materials"] = names("Meterial"),
                ["PriceRangs"] = ByCategory(products, g => new JObject { ["CategoryID"] = g.Key, ["PriceRanges"] = new JArray() }),
                ["ProductExtraData"] = ByCategory(products, g => new JObject { ["CategoryID"] = g.Key, ["ExtraDatas"] = new JArray() }),
                ["BrandSeries"] = new JArray(new JObject { ["Brands"] = new JArray(products.GroupBy(p => Int(p, "BrandID")).Select(b => new JObject
                {
                    ["ID"] = b.Key, ["Name"] = Str(b.First(), "BrandName"),
                    ["Series"] = new JArray(b.GroupBy(p => Int(p, "SeriesID")).Select(s => new JObject { ["ID"] = s.Key, ["Name"] = Str(s.First(), "SeriesName") }))
                })) })
            });
        };
        calls["GetMaterialCategories"] = c => Ok(Data["materialCategories"]);
        calls["GetMaterials"] = c => Ok(Page(List("materials").Where(m => Int(m, "CategoryID") == Int(c.Dto, "CategoryID")), c.Dto, "Materials"));
        calls["GetAIRoomTypes"] = c => Ok(Data["aiRoomTypes"]);
        calls["GetAIRooms"] = c => Ok(Page(List("aiRooms").Where(r => Int(r, "RoomType") == Int(c.Dto, "RoomType") && (Int(c.Dto, "StyleID") == 0 || Int(r, "StyleID") == Int(c.Dto, "StyleID"))), c.Dto, "Rooms"));
        calls["GetHLLCommunityNames"] = c => Ok(Communities(c.Dto, (string)c.Dto["QueryCommunityName"], false)
            .Select(m => new JObject { ["CommunityName"] = m["CommunityName"], ["ProvienceName"] = m["ProvienceName"], ["CityName"] = m["CityName"] }));
        calls["GetHLLSolutionJsons"] = c => Ok(Page(Communities(c.Dto, (string)c.Dto["CommunityName"], true).SelectMany(m => m["HouseTypes"]), c.Dto, "SolutionJsons"));
        calls["GetCompanyMiniLogos"] = c => Ok(Data["logos"]);
        calls["GetCompanyIntroductions"] = c => Ok(Data["introductions"]);
    }

    // The communities of the province and city asked, by name (exact, or containing it).
    static IEnumerable<JObject> Communities(JObject q, string name, bool exact)
    {
        return List("communities").Where(m => new[] { "ProvienceName", "CityName" }.All(f => Str(q, f).Length == 0 || Str(q, f) == Str(m, f))
            && (exact ? Str(m, "CommunityName") == name : Str(m, "CommunityName").Contains(name ?? "")));
    }
}
