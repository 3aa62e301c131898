// Stand-in for the program's servers: the web API that UnityToService posts its JSON to (APIUrl and the
// other addresses, pointed here by the setting API_HOST), its file storage, its sign-in and its billing.
// This file: the HTTP side (JSON bodies, multipart forms with a "dto" part and files, plain forms), the
// table of calls, sign-in and billing. Sign-in lets a phone number in (its account made on first use, no
// text message sent) and keeps which device is signed in to which account; licence codes are refused.
// Billing answers unpaid: no membership, a render-coin balance of 0, no fee, price, payment code or render.
// The version check offers the newest version that catalogue.json names ("appVersion") to an older program.
// Accounts.cs keeps the signed-in account's data, Catalogue.cs serves catalogue.json. Uploaded files are
// kept and served back at the address the answer gives. Everything lives while the server runs.
// Run on its own (ApiServer.exe [port]) it prints its address, for API_HOST of several starts of the player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

public static partial class ApiServer
{
    // One request: its JSON (the body, a multipart form's "dto" part, or a plain form's fields) and the files sent with it, by part name.
    class Call
    {
        public JObject Dto = new JObject();
        public Dictionary<string, string> Files = new Dictionary<string, string>();
    }

    class Refused : Exception { public Refused(string message) : base(message) { } }

    static string host;
    static readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    static readonly Dictionary<string, Func<Call, JToken>> calls = new Dictionary<string, Func<Call, JToken>>();
    static readonly Dictionary<string, Account> phones = new Dictionary<string, Account>();
    static readonly Dictionary<string, Account> devices = new Dictionary<string, Account>();   // DeviceID: account signed in there

    static void Main(string[] args)
    {
        Console.WriteLine(Start(args.Length > 0 ? int.Parse(args[0]) : 0));
        Thread.Sleep(Timeout.Infinite);
    }

    // Listens on 127.0.0.1 (the port given, else a free one) and returns the base address, e.g. "http://127.0.0.1:40123".
    public static string Start(int port = 0)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        host = "http://127.0.0.1:" + port;
        SignInCalls();
        AccountCalls();
        CatalogueCalls();
        // Run in the program's process, the listener answers on the thread pool, where the program's requests to it
        // (a page's pictures at once) wait: enough threads that those waiting don't hold its answers back for seconds.
        int workers, ports;
        ThreadPool.GetMinThreads(out workers, out ports);
        ThreadPool.SetMinThreads(Math.Max(workers, 64), Math.Max(ports, 64));
        var listener = new HttpListener();
        listener.Prefixes.Add(host + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext c = listener.GetContext();
                try { Answer(c); }
                catch (Exception e) { Console.Error.WriteLine("ApiServer: " + e.Message); }
                finally { c.Response.Close(); }
            }
        }) { IsBackground = true }.Start();
        return host;
    }

    static void Answer(HttpListenerContext c)
    {
        string path = c.Request.Url.AbsolutePath, name = path.Substring(path.LastIndexOf('/') + 1);
        byte[] body, file;
        using (var ms = new MemoryStream()) { c.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
        if (files.TryGetValue(path, out file) || (path.StartsWith("/catalogue/") && Catalogued(name, out file)))
        {
            Send(c, file, name.EndsWith(".png") ? "image/png" : "application/octet-stream");
            return;
        }
        Func<Call, JToken> handler;
        if (!calls.TryGetValue(name, out handler)) { c.Response.StatusCode = 404; return; }
        JToken answer;
        try { answer = handler(Read(body, c.Request.ContentType ?? "")); }
        catch (Refused e) { answer = Fail(e.Message); }
        Send(c, Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None)), "application/json");
    }

    static Call Read(byte[] body, string type)
    {
        var call = new Call();
        string text = Encoding.UTF8.GetString(body);
        int b = type.IndexOf("boundary=", StringComparison.Ordinal);
        if (b >= 0)
        {
            // Each part: "--boundary", its headers (Content-Disposition: form-data; name="..."; filename="..."), a blank line, its data.
            string latin = Encoding.GetEncoding("ISO-8859-1").GetString(body), boundary = "\r\n--" + type.Substring(b + 9).Trim('"');
            foreach (string part in ("\r\n" + latin).Split(new[] { boundary }, StringSplitOptions.None).Skip(1))
            {
                int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (head < 0) continue;
                string headers = part.Substring(0, head), partName = Field(headers, "name"), fileName = Field(headers, "filename");
                byte[] data = Encoding.GetEncoding("ISO-8859-1").GetBytes(part.Substring(head + 4));
                if (fileName == null) call.Dto = JObject.Parse(Encoding.UTF8.GetString(data));
                else call.Files[partName] = Keep(data, Path.GetExtension(fileName));
            }
        }
        else if (text.TrimStart().StartsWith("{")) call.Dto = JObject.Parse(text);
        else
            foreach (string pair in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                call.Dto[Uri.UnescapeDataString(pair.Split('=')[0])] = Uri.UnescapeDataString(pair.Substring(pair.IndexOf('=') + 1));
        return call;
    }

    static string Field(string headers, string name)
    {
        int at = headers.IndexOf("; " + name + "=\"", StringComparison.Ordinal);
        return at < 0 ? null : headers.Substring(at + name.Length + 4, headers.IndexOf('"', at + name.Length + 4) - at - name.Length - 4);
    }

    // A file kept, served at the address returned.
    static string Keep(byte[] data, string extension)
    {
        string path = "/files/" + Guid.NewGuid().ToString("N") + extension;
        files[path] = data;
        return host + path;
    }

    static void Send(HttpListenerContext c, byte[] data, string type)
    {
        c.Response.ContentType = type;
        c.Response.ContentLength64 = data.Length;
        c.Response.OutputStream.Write(data, 0, data.Length);
    }

    static JObject Ok(object result = null)
    {
        var answer = new JObject { ["IsOperationSuccess"] = true };
        if (result != null) answer["Result"] = JToken.FromObject(result);
        return answer;
    }

    // A refusal; result: what its callers read of Result even then (an empty list or record).
    static JObject Fail(string message, object result = null)
    {
        var answer = new JObject { ["IsOperationSuccess"] = false, ["ErrorMessage"] = message };
        if (result != null) answer["Result"] = JToken.FromObject(result);
        return answer;
    }

    static string Str(JObject o, string name) { return (string)o[name] ?? ""; }

    static int Int(JObject o, string name) { int n; return int.TryParse((string)o[name], out n) ? n : 0; }

    // The page asked for (PageIndex from 1, PageSize) of a list, with the list's count.
    static JObject Page(IEnumerable<JToken> all, JObject ask, string listName)
    {
        List<JToken> list = all.ToList();
        int size = Int(ask, "PageSize") > 0 ? Int(ask, "PageSize") : list.Count, index = Math.Max(Int(ask, "PageIndex"), 1);
        return new JObject { ["RecordCount"] = list.Count, [listName] = new JArray(list.Skip((index - 1) * size).Take(size)) };
    }

    // ---- sign-in and billing ----
    static void SignInCalls()
    {
        foreach (string n in new[] { "DeviceSendPhoneVerifyCode", "DeviceSendPhoneVerifyCodeForLogin", "DeviceSendPhoneVerifyCodeForRegister", "SendPhoneCode" })
            calls[n] = c => Str(c.Dto, "PhoneNumber").Length + Str(c.Dto, "MobilePhoneNumber").Length > 0 ? Ok() : Fail("no phone number");
        calls["DeviceLogin"] = c => Int(c.Dto, "LoginType") == 1 || Str(c.Dto, "LicenseCode").Length > 0 ? Fail("refused") : SignIn(c.Dto);
        calls["DeviceLoginByLicenseCode"] = c => Fail("refused");
        calls["DeviceRegister"] = calls["DeviceRegisterYZApp"] = c => SignIn(c.Dto);
        calls["DeviceAutoLogin2"] = c =>
        {
            Account a;
            return devices.TryGetValue(Str(c.Dto, "DeviceID"), out a) ? Ok(a.Me) : Fail("not signed in");
        };
        calls["DeviceLogoff"] = calls["DeviceLogoff2"] = c => { devices.Remove(Str(c.Dto, "DeviceID")); return Ok(); };
        // The data file's newest version is found when newer than the asking program's (its digits joined, as it counts them).
        calls["GetLatestAppVersion"] = c => Ok(new { HasFound = Int(c.Dto, "AppInternalVersion") < int.Parse(Str((JObject)Data["appVersion"], "Version").Replace(".", "")), LatestAppVersionInfo = Data["appVersion"] });
        calls["CommonUploadFiles"] = c => Ok(c.Files.Values.Select(url => new { ClientFileName = Path.GetFileName(url), ServerPathInfo = url }));
        // Billing.
        calls["GetCustomerRenderCoinBalance"] = c => Ok(0);
        calls["GetCustomerRenderCoinAccountBalanceChangeHistories"] = c => Ok(new
        {
            ChangeItems = new { RecordCount = 0, Items = new object[0] },
            SummaryAmounts = new { CurrentBalance = 0, TotalBuyAmount = 0, TotalUsedAmount = 0, TotalMakingAmount = 0 }
        });
        foreach (string n in new[] { "GetRenderFees", "GetUpgradeFeeConfs" }) calls[n] = c => Fail("unpaid", new object[0]);
        foreach (string n in new[] { "LicenseMemberShipGetQCUrl", "SubmitRenderRequest", "GetRenderProejctStatus", "RenderHouseLayoutSolution2ImagePanorama", "notify", "Notify" })
            calls[n] = c => Fail("unpaid");
    }

    static JObject SignIn(JObject ask)
    {
        string phone = Str(ask, "PhoneNumber");
        if (phone.Length == 0 || Str(ask, "VerifyCode").Length == 0) return Fail("phone number and code needed");
        Account a;
        if (!phones.TryGetValue(phone, out a)) phones[phone] = a = new Account(100 + phones.Count, phone);
        devices[Str(ask, "DeviceID")] = a;
        return Ok(a.Me);
    }

    // The account a call names (CustomerID or the other names its callers send it under), when it is signed in somewhere.
    static Account Who(Call c)
    {
        int id = new[] { "CustomerID", "CutomerID", "LoginCustomerID", "UserID", "customerID" }.Select(n => Int(c.Dto, n)).FirstOrDefault(n => n != 0);
        return devices.Values.FirstOrDefault(a => a.ID == id);
    }

    static Account Me(Call c)
    {
        Account a = Who(c);
        if (a == null) throw new Refused("not signed in");
        return a;
    }
}
