// Stand-in for the web API's account side (part of ApiServer): what a signed-in account keeps on the server
// and is served back, each call refused while the account it names is not signed in: its record (customer
// info, name, identity, address, range type), its customers, its solutions (saved with their files, listed
// with search and paging, opened with their product rows, each with its catalogue product, deleted, favoured),
// its favourite products and favourite groups, its quotation orders (exported as a spreadsheet file served
// here; no mail is sent), the reminders it has read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

public static partial class ApiServer
{
    class Account
    {
        public readonly int ID;
        public readonly JObject Me;   // the record sign-in answers (its login and customer-info fields)
        public readonly List<JObject> Clients = new List<JObject>(), Solutions = new List<JObject>(), Groups = new List<JObject>(), Orders = new List<JObject>();
        public readonly HashSet<string> Favourites = new HashSet<string>();   // "type:id" of products, "solution:GUID" of solutions
        public readonly HashSet<int> Read = new HashSet<int>();                // reminders read

        public Account(int id, string phone)
        {
            ID = id;
            Me = JObject.FromObject(new
            {
                ID = id, CustomerID = id, Username = phone, PhoneNumber = phone, MobilePhoneNumber = phone, NickName = phone, AddressDetail = "", ImageUrl = "",
                LicenseCode = "", CompanyName = "", PersonalCompanyName = "", PersonalCompanyLogoUrl = "", IsYZAppMemberShipExpired = true, YZAppMemberShipExpiredOn = "",
                IsMemberShipExpired = true, MemberShipExpiredOn = "", CustomerCurrentRangeType = 0, CustomerSupportRangeTypes = new[] { 0, 1 }
            });
            Me["IdentityType"] = null;
        }
    }

    static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

    // The record in list whose field equals value, else null.
    static JObject Find(IEnumerable<JObject> list, string field, string value)
    {
        return list.FirstOrDefault(o => Str(o, field) == value && value.Length > 0);
    }

    // Adds record to list, or replaces the one with its GUID (keeping that one's ID and CreatedOn); the record kept.
    static JObject Put(List<JObject> list, JObject record, string idName)
    {
        JObject old = Find(list, "GUID", Str(record, "GUID"));
        record[idName] = old != null ? old[idName] : list.Select(o => Int(o, idName)).DefaultIfEmpty(0).Max() + 1;
        record["CreatedOn"] = old != null ? old["CreatedOn"] : Now();
        record["UpdatedOn"] = Now();
        if (old != null) list.Remove(old);
        list.Insert(0, record);
        return record;
    }

    static JObject Known(IEnumerable<JObject> list, string field, string value)
    {
        JObject found = Find(list, field, value);
        if (found == null) throw new Refused("not found: " + value);
        return found;
    }

    static void AccountCalls()
    {
        // The account's record.
        calls["GetCustomerInfo"] = c => Ok(new[] { Me(c).Me });
        calls["UpdateCustomerBasicInfo"] = c => Update(c, "NickName", Str(c.Dto, "Nickname"), "PersonalCompanyName", Str(c.Dto, "PersonalCompanyName"),
            "ImageUrl", Uploaded(c, Str(c.Dto, "PersonalHeadImageKey")), "PersonalCompanyLogoUrl", Uploaded(c, Str(c.Dto, "PersonalCompanyLogoKey")));
        calls["UpdateCustomerBasicInfoName"] = c => Update(c, "NickName", Str(c.Dto, "CustomerBasicInfoName"));
        calls["UpdateCustomerAddressDetail"] = c => Update(c, "AddressDetail", Str(c.Dto, "CustomerAddressDetail"));
        calls["UpdateCustomerBusinessIdentityType"] = c => { Me(c).Me["IdentityType"] = Int(c.Dto, "IdentityType"); return Ok(); };
        calls["DeviceUpdateRangeType"] = c => { Me(c).Me["CustomerCurrentRangeType"] = Int(c.Dto, "ToRangeType"); return Ok(); };

        // Customers: saved (a new GUID adds one), listed newest first, found by a key in name, phone or building.
        calls["SaveCustomerClient"] = c => Ok(Client(Me(c), (JObject)c.Dto["ClientData"])["ID"]);
        calls["GetCustomerClients"] = c =>
        {
            string key = Str(c.Dto, "Key");
            return Ok(Page(Me(c).Clients.Where(o => (Str(o, "Name") + Str(o, "PhoneNumber") + Str(o, "HouseName")).IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0), c.Dto, "Items"));
        };

        // Solutions: a save keeps its files (the plan's JSON, its pictures) and answers their addresses by key.
        calls["SaveHouseLayoutSolution"] = c => Ok(SaveSolution(Me(c), c));
        calls["GetHouseLayoutSolutions"] = c =>
        {
            Account a = Me(c);
            string name = Str(c.Dto, "SolutionName");
            int client = Int(c.Dto, "SolutionCustomerID"), provider = Int(c.Dto, "ProviderType");
            var status = (c.Dto["Status"] as JArray ?? new JArray()).Select(s => (int)s).ToList();
            return Ok(Page(a.Solutions.Where(s => Str(s, "SolutionName").Contains(name) && (client == 0 || Int(s, "SolutionCustomerID") == client)
                && (status.Count == 0 || status.Contains(Int(s, "Status"))) && (provider == 0 || Int(s, "ProviderType") == provider)
                && ((bool?)c.Dto["IsOlnyCustomerFavorite"] != true || a.Favourites.Contains("solution:" + Str(s, "SolutionGUID"))))
                .Select(s => Summary(a, s)), c.Dto, "Solutions"));
        };
        calls["GetHouseLayoutSolutionDetail"] = c =>
        {
            Account a = Me(c);
            JObject s = Known(a.Solutions, "SolutionGUID", Str(c.Dto, "SolutionGUID")), detail = (JObject)s["Detail"].DeepClone();
            detail["SummaryItem"] = Summary(a, s);
            detail["IsCustomerFavourite"] = a.Favourites.Contains("solution:" + Str(s, "SolutionGUID"));
            return Ok(detail);
        };
        calls["DeleteHouseLayoutSolution"] = c => Ok(new { DeleteGUID = Remove(Me(c).Solutions, "SolutionGUID", Str(c.Dto, "GUID")) });
        calls["AddHouseLayoutSolutionToCustomerFavorite"] = c => Favour(c, "solution:" + Str(c.Dto, "SolutionGUID"), true);
        calls["RemoveHouseLayoutSolutionRomCustomerFavorite"] = c => Favour(c, "solution:" + Str(c.Dto, "SolutionGUID"), false);
        calls["GetRenderImage"] = c => { Me(c); return Ok(Page(new JToken[0], c.Dto, "Images")); };   // no render is ever made

        // Favourite products (Type, ObjectID) and favourite groups (a furniture group with its picture).
        calls["AddCustomerFavorite"] = c => Favour(c, Int(c.Dto, "Type") + ":" + Int(c.Dto, "ObjectID"), true);
        calls["DoDelFavorite"] = c =>
        {
            Account a = Who(c);
            string type = Str(c.Dto, "objectType");
            if (a == null || !a.Favourites.Remove(type + ":" + Str(c.Dto, "objectID")))
                return JObject.FromObject(new { ActionResult = new { Result = "Fail", Message = a == null ? "not signed in" : "not a favourite" } });
            return JObject.FromObject(new
            {
                resultInfo = new[] { new { ID = Int(c.Dto, "objectID"), count = a.Favourites.Count(f => f.StartsWith(type + ":")), Type = Int(c.Dto, "objectType"), TypeName = "product" } },
                ActionResult = new { Result = "Success", Message = "" }
            });
        };
        calls["AddCustomerFavoriteGroup"] = c =>
        {
            Account a = Me(c);
            return Ok(((JArray)c.Dto["Groups"]).Where(g => (int)g["Level"] == 1).Select(g =>
            {
                var relation = new JObject { ["GUID"] = Guid.NewGuid().ToString(), ["GroupGUID"] = g["GUID"], ["ImageUrl"] = Uploaded(c, Str((JObject)g, "ImageKey")),
                    ["Group"] = g, ["Products"] = c.Dto["Products"] };
                a.Groups.Insert(0, relation);
                return new { GroupGUID = (string)g["GUID"], RelationGUID = (string)relation["GUID"], RelationImageUrl = (string)relation["ImageUrl"] };
            }).ToList());
        };
        calls["RemoveCustomerFavoriteGroup"] = c =>
        {
            Account a = Me(c);
            JObject g = Find(a.Groups, "GUID", Str(c.Dto, "GUID")) ?? Known(a.Groups, "GroupGUID", Str(c.Dto, "GUID"));
            a.Groups.Remove(g);
            return Ok(new { GroupGUID = (string)g["GroupGUID"], RelationGUID = (string)g["GUID"] });
        };
        calls["GetCustomerFavoriteGroups"] = c => Ok(Page(Me(c).Groups.Select(g => new JObject { ["GUID"] = g["GUID"], ["ImageUrl"] = g["ImageUrl"] }), c.Dto, "FavoriateGroups"));
        calls["GetCustomerFavoriteGroupDetail"] = c =>
        {
            Account a = Me(c);
            JObject g = Known(a.Groups, "GUID", Str(c.Dto, "RelationGUID"));
            var ids = g["Products"].Select(p => (string)p["productID"]).ToList();
            return Ok(new JObject { ["FavoriteGroup"] = g["Group"], ["FavoriteGroupRelation"] = new JObject { ["GUID"] = g["GUID"], ["ImageURL"] = g["ImageUrl"] },
                ["FavoriteGroupProducts"] = g["Products"], ["CoreProducts"] = new JArray(Products().Where(p => ids.Contains(Str(p, "ID"))).Select(p => Product(a, p))) });
        };

        // Quotation orders: kept with their seller (the account), listed by customer and audit flag, exported as a file.
        calls["SaveQuotationOrder2"] = c =>
        {
            Account a = Me(c);
            c.Dto["CoverImageUrl"] = Uploaded(c, Str(c.Dto, "CoverImageKey"));
            c.Dto["Seller"] = new JObject { ["CompanyName"] = a.Me["PersonalCompanyName"], ["Nickname"] = a.Me["NickName"], ["SellerPhoneNumber"] = a.Me["PhoneNumber"] };
            if (Str(c.Dto, "CreatedTime").Length == 0) c.Dto["CreatedTime"] = Now();
            Put(a.Orders, c.Dto, "ID");
            return Ok();
        };
        calls["GetQuotationOrdere2s"] = c =>
        {
            string client = Str(c.Dto, "ClientGUID"), flag = Str(c.Dto, "HasSubmitToFinanceAuditingFlag");
            return Ok(Page(Me(c).Orders.Where(o => (client.Length == 0 || (string)o["Client"]?["GUID"] == client)
                && (flag != "0" && flag != "1" || (bool)o["IsSendingFinanceAuditing"] == (flag == "1"))), c.Dto, "Orders"));
        };
        calls["DeleteQuotationOrder2"] = c => { Remove(Me(c).Orders, "GUID", Str(c.Dto, "GUID")); return Ok(); };
        calls["ExportQuotationOrderToExcel"] = c =>
        {
            JObject o = Known(Me(c).Orders, "GUID", Str(c.Dto, "GUID"));
            var sheet = new StringBuilder("Room,Product,Specification,Unit,Count,Price,Amount\r\n");
            foreach (JToken d in o["Details"] ?? new JArray())
                sheet.AppendLine(string.Join(",", new[] { "RoomName", "ProductName", "ProductSpecification", "ProductUnit", "ProductCount", "ModifiedPrice", "FormulaModifiledAmount" }
                    .Select(f => "\"" + ((string)d[f] ?? "").Replace("\"", "\"\"") + "\"")));
            sheet.AppendLine(",,,,,Total," + o["FinalTotalAmount"]);
            var answer = Ok();
            answer["FileUrl"] = Keep(Encoding.UTF8.GetBytes(sheet.ToString()), ".csv");
            return answer;
        };

        // Reminders (from the catalogue), with what this account has read.
        calls["GetReminders"] = c =>
        {
            Account a = Me(c);
            var all = Data["reminders"].Select(r => { var x = (JObject)r.DeepClone(); x["HasRead"] = a.Read.Contains((int)r["ID"]); return x; })
                .Where(r => (bool?)c.Dto["IsOnlyPopup"] != true || (bool)r["IsPopup"]);
            JObject page = Page(all, c.Dto, "Reminders");
            page["ArchivedIDs"] = new JArray(a.Read);
            return Ok(page);
        };
        calls["ReadReminder"] = c => { Me(c).Read.Add(Int(c.Dto, "ReminderID")); return Ok(); };
    }

    static JObject Update(Call c, params string[] pairs)
    {
        Account a = Me(c);
        for (int i = 0; i < pairs.Length; i += 2)
            if (pairs[i + 1].Length > 0) a.Me[pairs[i]] = pairs[i + 1];
        return Ok();
    }

    // The address of the file the call sent under the key (its part's name), else "".
    static string Uploaded(Call c, string key)
    {
        string url;
        return c.Files.TryGetValue(key, out url) ? url : "";
    }

    static JObject Client(Account a, JObject client)
    {
        return Put(a.Clients, (JObject)client.DeepClone(), "ID");
    }

    static string Remove(List<JObject> list, string field, string value)
    {
        list.Remove(Known(list, field, value));
        return value;
    }

    static JObject Favour(Call c, string key, bool add)
    {
        Account a = Me(c);
        if (add) a.Favourites.Add(key);
        else if (!a.Favourites.Remove(key)) return Fail("not a favourite");
        return Ok();
    }

    // A save: its client (kept as the account's customer), its pictures and plan file by key; the list entry and the detail kept.
    static JObject SaveSolution(Account a, Call c)
    {
        JObject d = c.Dto, client = Find(a.Clients, "GUID", Str(d, "SolutionUserGUID")) ?? Client(a, d["SolutionUser"] as JObject ?? new JObject { ["GUID"] = d["SolutionUserGUID"] });
        string guid = Str(d, "GUID");
        JObject old = Find(a.Solutions, "SolutionGUID", guid);
        Func<JToken, string, JObject> image = (i, room) => new JObject
        {
            ["GUID"] = i["GUID"], ["RoomGUID"] = room, ["Type"] = i["Type"], ["IsMainImage"] = i["IsMainImage"], ["CloudRenderID"] = i["CloudRenderID"],
            ["ImageURL"] = Str((JObject)i, "ImageFileKey").Length > 0 ? Uploaded(c, Str((JObject)i, "ImageFileKey")) : i["ImageUrl"],
            ["SmallImageURL"] = Str((JObject)i, "SmallImageFileKey").Length > 0 ? Uploaded(c, Str((JObject)i, "SmallImageFileKey")) : i["SmallImageUrl"]
        };
        var rooms = (d["Rooms"] as JArray ?? new JArray()).Cast<JObject>().ToList();
        var images = (d["Images"] as JArray ?? new JArray()).Select(i => image(i, ""))
            .Concat(rooms.SelectMany(r => (r["Images"] as JArray ?? new JArray()).Select(i => image(i, Str(r, "GUID"))))).ToList();
        JObject main = images.FirstOrDefault(i => (bool)i["IsMainImage"]);
        int id = old != null ? Int(old, "SolutionID") : a.Solutions.Select(s => Int(s, "SolutionID")).DefaultIfEmpty(0).Max() + 1;
        var solution = new JObject
        {
            ["SolutionID"] = id, ["SolutionGUID"] = guid, ["SolutionName"] = d["Name"], ["SolutionCustomerID"] = client["ID"], ["ClientID"] = client["ID"],
            ["ClientGUID"] = client["GUID"], ["ClientName"] = client["Name"], ["ClientPhoneNumber"] = client["PhoneNumber"], ["SolutionCustomerGUID"] = client["GUID"],
            ["UserID"] = a.ID, ["CreatedBy"] = a.Me["NickName"], ["CreatedOn"] = old != null ? old["CreatedOn"] : Now(), ["CreatedTime"] = Now(),
            ["Status"] = 1, ["StatusName"] = "saved", ["Authority"] = d["Authority"], ["SolutionRangeType"] = d["SolutionRangeType"], ["ProviderType"] = d["ProviderType"],
            ["ProviderVersion"] = d["ProviderVersion"], ["DecorationStyle"] = d["DecorationStyle"], ["SolutionLayoutType"] = d["SolutionLayoutType"],
            ["Introduction"] = d["Introduction"], ["MainImageFullName"] = main?["ImageURL"] ?? "", ["SmallImageFullName"] = main?["SmallImageURL"] ?? ""
        };
        solution["Detail"] = new JObject
        {
            ["ID"] = id, ["CutomerID"] = a.ID, ["GUID"] = guid, ["Name"] = d["Name"], ["SolutionUserGUID"] = client["GUID"], ["JsonUrl"] = Uploaded(c, Str(d, "JsonFileKey")),
            ["SolutionRangeType"] = d["SolutionRangeType"], ["DecorationStyle"] = d["DecorationStyle"], ["SolutionLayoutType"] = d["SolutionLayoutType"],
            ["Authority"] = d["Authority"], ["Introduction"] = d["Introduction"], ["ProviderType"] = d["ProviderType"], ["ProviderVersion"] = d["ProviderVersion"],
            ["Images"] = new JArray(images),
            ["Rooms"] = new JArray(rooms.Select(r => new JObject { ["GUID"] = r["GUID"], ["Name"] = r["Name"], ["RoomType"] = r["RoomType"] })),
            ["Products"] = new JArray(rooms.SelectMany(r => (r["Products"] as JArray ?? new JArray()).Select(p => new JObject
                { ["GUID"] = Guid.NewGuid().ToString(), ["RoomGUID"] = r["GUID"], ["ProductID"] = p["ProductID"], ["PriceID"] = p["PriceID"], ["Count"] = p["Count"],
                  ["Product"] = Products().FirstOrDefault(x => Str(x, "ID") == (string)p["ProductID"]) })))
        };
        if (old != null) a.Solutions.Remove(old);
        a.Solutions.Insert(0, solution);
        return JObject.FromObject(new
        {
            UploadedFileUrls = c.Files.Select(f => new { Key = f.Key, Url = f.Value }),
            SolutionUser = new { SolutionUserID = (int)client["ID"], GUID = (string)client["GUID"] },
            SolutionID = id
        });
    }

    // A solution as its list shows it (without the detail), marked when the account favours it.
    static JObject Summary(Account a, JObject s)
    {
        var summary = (JObject)s.DeepClone();
        summary.Remove("Detail");
        summary["IsCustomerFavorite"] = a.Favourites.Contains("solution:" + Str(s, "SolutionGUID"));
        return summary;
    }
}
