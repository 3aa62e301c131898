// Part of the stand-in for the Unity engine: WWW downloads for real (HTTP(S) through HttpWebRequest on a
// worker thread, file:// from disk); a coroutine that yields it waits until it is done. WWWForm builds a
// real url-encoded or multipart body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// WWW starts its download on a thread-pool worker as soon as it is constructed. Fetch sets
    /// done last, in its finally block, whether the fetch succeeds or fails, and isDone and
    /// keepWaiting read only that flag. So a coroutine that yields it resumes only after data and
    /// err are filled.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        volatile bool done;
        byte[] data = new byte[0];
        string err;
        Texture2D tex;
        HttpWebRequest request;

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }
        public string error { get { return err; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return TextAsset.TextOf(data); } }
        // A download that is no image gives the engine's small placeholder texture.
        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    // A download that is not a readable image gives an 8x8 texture of transparent
                    // black here, whereas the engine gives a small question-mark image.
                    if (!tex.LoadImage(data)) tex.Resize(8, 8);
                }
                return tex;
            }
        }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            ThreadPool.QueueUserWorkItem(_ => Fetch(postData, headers));
        }

        void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) { data = File.ReadAllBytes(uri.LocalPath); return; }
                request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = postData == null ? "GET" : "POST";
                if (headers != null) Networking.UnityWebRequest.ApplyRequestHeaders(request, headers);
                if (postData != null)
                    using (var s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
                HttpWebResponse response;
                try { response = (HttpWebResponse)request.GetResponse(); }
                catch (WebException e) when (e.Response != null)
                {
                    response = (HttpWebResponse)e.Response;
                    err = (int)response.StatusCode + " " + response.StatusDescription;
                }
                using (response) data = Networking.UnityWebRequest.ReadResponseBody(response);
            }
            catch (Exception e)
            {
                err = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public void Dispose()
        {
            var r = request;
            if (!done && r != null) r.Abort();
        }
    }

    public class WWWForm
    {
        readonly List<string> names = new List<string>(), fileNames = new List<string>(), types = new List<string>();
        readonly List<byte[]> values = new List<byte[]>();
        readonly string boundary = "----StandInFormBoundary" + Guid.NewGuid().ToString("N");
        bool multipart;

        public void AddField(string fieldName, string value) { Add(fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\""); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            multipart = true;
            Add(fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream");
        }
        void Add(string name, byte[] value, string fileName, string type) { names.Add(name); values.Add(value); fileNames.Add(fileName); types.Add(type); }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string> { { "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } };
            }
        }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                for (int i = 0; i < names.Count; i++)
                {
                    if (!multipart)
                    {
                        string pair = (i > 0 ? "&" : "") + Uri.EscapeDataString(names[i]) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(values[i]));
                        Write(ms, pair);
                        continue;
                    }
                    Write(ms, Networking.UnityWebRequest.SectionHeader(boundary, names[i], fileNames[i], types[i]));
                    ms.Write(values[i], 0, values[i].Length);
                    Write(ms, "\r\n");
                }
                if (multipart) Write(ms, "--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }

        static void Write(Stream s, string text) { byte[] b = Encoding.UTF8.GetBytes(text); s.Write(b, 0, b.Length); }
    }
}
