// Stand-in for the program's servers: the web API that UnityToService posts its JSON to (APIUrl and the
// other addresses, pointed here by the setting API_HOST), its file storage and its billing. It knows no
// accounts: sign-in, registration and licence codes are refused, membership, render coins, renders and
// orders answer unpaid, every other call that needs an account is refused as not signed in; the public
// lists (menus, categories, room types, communities, logos) are empty, no newer version exists. Uploaded
// files are kept and served back at the address the answer gives.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class ApiServer
{
    static readonly ConcurrentDictionary<string, byte[]> files = new ConcurrentDictionary<string, byte[]>();
    static readonly string[] refused = { "Login", "Register", "VerifyCode", "PhoneCode", "LicenseCode" };
    static readonly string[] unpaid = { "RenderCoin", "RenderFees", "FeeConfs", "MemberShip", "SubmitRender", "RenderProejctStatus", "Panorama", "QuotationOrder", "Notify", "Pay" };
    static readonly string[] lists = { "GetClientMenuMateData", "GetProductCategoryABCs", "GetAIRoomTypes", "GetHLLCommunityNames", "GetMaterialCategories", "GetCompanyMiniLogos" };

    // Listens on 127.0.0.1 (a free port) and returns the base address, e.g. "http://127.0.0.1:40123".
    public static string Start()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string host = "http://127.0.0.1:" + port;
        var listener = new HttpListener();
        listener.Prefixes.Add(host + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext c = listener.GetContext();
                try { Answer(c, host); }
                catch (Exception e) { Console.Error.WriteLine("ApiServer: " + e.Message); }
                finally { c.Response.Close(); }
            }
        }) { IsBackground = true }.Start();
        return host;
    }

    static void Answer(HttpListenerContext c, string host)
    {
        string path = c.Request.Url.AbsolutePath, name = path.Substring(path.LastIndexOf('/') + 1);
        byte[] body;
        using (var ms = new MemoryStream()) { c.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
        byte[] file;
        if (path.StartsWith("/files/"))
        {
            if (!files.TryGetValue(name, out file)) { c.Response.StatusCode = 404; return; }
            Send(c, file, "application/octet-stream");
            return;
        }
        string json;
        if (name == "CommonUploadFiles")
        {
            string id = Guid.NewGuid().ToString("N");
            files[id] = FilePart(body, c.Request.ContentType);
            json = "{\"IsOperationSuccess\":true,\"Result\":[{\"ClientFileName\":\"" + id + "\",\"ServerPathInfo\":\"" + host + "/files/" + id + "\"}]}";
        }
        else if (Array.Exists(refused, k => name.Contains(k))) json = Failure("refused");
        else if (Array.Exists(unpaid, k => name.Contains(k))) json = Failure("unpaid");
        else if (Array.IndexOf(lists, name) >= 0) json = "{\"IsOperationSuccess\":true,\"Result\":[]}";
        else if (name == "GetLatestAppVersion") json = "{\"IsOperationSuccess\":true,\"Result\":{\"HasFound\":false}}";
        else if (name == "GetCategoryConfig") json = "{\"CategoryConfig\":[],\"ActionResult\":{\"Result\":\"Success\",\"Message\":\"\"}}";
        else if (name.Contains("Logoff")) json = "{\"IsOperationSuccess\":true}";
        else json = Failure("not signed in");
        Send(c, Encoding.UTF8.GetBytes(json), "application/json");
    }

    static string Failure(string message) { return "{\"IsOperationSuccess\":false,\"ErrorMessage\":\"" + message + "\"}"; }

    static void Send(HttpListenerContext c, byte[] data, string type)
    {
        c.Response.ContentType = type;
        c.Response.ContentLength64 = data.Length;
        c.Response.OutputStream.Write(data, 0, data.Length);
    }

    // The content of the first part of a multipart form, else the whole body.
    static byte[] FilePart(byte[] body, string contentType)
    {
        int b = contentType == null ? -1 : contentType.IndexOf("boundary=", StringComparison.Ordinal);
        if (b < 0) return body;
        string text = Encoding.GetEncoding("ISO-8859-1").GetString(body), boundary = "--" + contentType.Substring(b + 9).Trim('"');
        int start = text.IndexOf("\r\n\r\n", text.IndexOf(boundary, StringComparison.Ordinal) + 1, StringComparison.Ordinal) + 4;
        int end = text.IndexOf("\r\n" + boundary, start, StringComparison.Ordinal);
        return start < 4 || end < start ? body : Encoding.GetEncoding("ISO-8859-1").GetBytes(text.Substring(start, end - start));
    }
}
