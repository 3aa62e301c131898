// Part of the stand-in for the Unity engine: UnityEngine.Networking (UnityWebRequest, upload and download
// handlers, multipart form sections). The request is real HTTP through System.Net.HttpWebRequest, run on a
// worker thread; the operation that Send returns is done when the response has been read, and a coroutine
// that yields it resumes then.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string contentType { get; set; } = "application/octet-stream";
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }

    public class DownloadHandler
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        public MultipartFormDataSection(string name, string data, string contentType)
        {
            sectionName = name; sectionData = Encoding.UTF8.GetBytes(data ?? ""); this.contentType = contentType;
        }
        public string sectionName { get; private set; }
        public byte[] sectionData { get; private set; }
        public string fileName { get { return null; } }
        public string contentType { get; private set; }
    }

    public class MultipartFormFileSection : IMultipartFormSection
    {
        public MultipartFormFileSection(string name, byte[] data, string fileName, string contentType)
        {
            sectionName = name; sectionData = data; this.fileName = fileName; this.contentType = contentType ?? "application/octet-stream";
        }
        public string sectionName { get; private set; }
        public byte[] sectionData { get; private set; }
        public string fileName { get; private set; }
        public string contentType { get; private set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT";

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        volatile bool m_IsDone;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        // Seconds; 0 waits as long as it takes.
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get { return m_IsDone; } }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return !isNetworkError && responseCode >= 400; } }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

        // Starts the request on a worker thread.
        public UnityWebRequestAsyncOperation Send()
        {
            // Unlike Unity, which throws when one request is sent a second time, each call here
            // queues another worker that runs the request again.
            var op = new UnityWebRequestAsyncOperation { m_IsDone = false };
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try { Run(); }
                catch (Exception e) { isNetworkError = true; error = e.Message; }
                m_IsDone = true;
                op.m_IsDone = true;
            });
            return op;
        }

        void Run()
        {
            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = method;
            if (timeout > 0) req.Timeout = req.ReadWriteTimeout = timeout * 1000;
            ApplyRequestHeaders(req, m_Headers);
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            if (body != null && req.ContentType == null) req.ContentType = uploadHandler.contentType;
            HttpWebResponse resp;
            try
            {
                if (body != null || method == kHttpVerbPOST || method == kHttpVerbPUT)
                {
                    req.ContentLength = body == null ? 0 : body.Length;
                    if (body != null) using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                resp = (HttpWebResponse)req.GetResponse();
            }
            catch (WebException e)
            {
                resp = e.Response as HttpWebResponse;
                if (resp == null)
                {
                    isNetworkError = true;
                    error = e.Status == WebExceptionStatus.NameResolutionFailure ? "Cannot resolve destination host"
                        : e.Status == WebExceptionStatus.Timeout ? "Request timeout" : "Cannot connect to destination host";
                    return;
                }
            }
            using (resp)
            {
                responseCode = (long)resp.StatusCode;
                if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + resp.StatusDescription;
                byte[] received = ReadResponseBody(resp);
                if (downloadHandler != null) downloadHandler.m_Data = received;
            }
        }

        // Sets the headers on the request, Content-Type through its own property. Used by WWW too.
        internal static void ApplyRequestHeaders(HttpWebRequest request, Dictionary<string, string> headers)
        {
            foreach (var h in headers)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = h.Value;
                else request.Headers[h.Key] = h.Value;
            }
        }

        // The whole body of the response. Used by WWW too.
        internal static byte[] ReadResponseBody(HttpWebResponse response)
        {
            var buffer = new MemoryStream();
            using (Stream s = response.GetResponseStream()) s.CopyTo(buffer);
            return buffer.ToArray();
        }

        /// <summary>
        /// Dispose does nothing here; Unity's releases the request's native resources and aborts
        /// the request if it is still running.
        /// </summary>
        public void Dispose() { }

        // 40 random letters and digits.
        public static byte[] GenerateBoundary()
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            var rnd = new System.Random();
            var b = new byte[40];
            for (int i = 0; i < b.Length; i++) b[i] = (byte)chars[rnd.Next(chars.Length)];
            return b;
        }

        // Each section as "\r\n--boundary\r\n", its headers, a blank line and its data; the closing
        // delimiter is left to the caller.
        public static byte[] SerializeFormSections(List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            var ms = new MemoryStream();
            string b = Encoding.UTF8.GetString(boundary);
            foreach (IMultipartFormSection s in multipartFormSections)
            {
                byte[] h = Encoding.UTF8.GetBytes("\r\n" + SectionHeader(b, s.sectionName, s.fileName, s.contentType));
                ms.Write(h, 0, h.Length);
                if (s.sectionData != null) ms.Write(s.sectionData, 0, s.sectionData.Length);
            }
            return ms.ToArray();
        }

        // The head of a multipart form section: "--boundary", its Content-Disposition line, its Content-Type
        // line (when it has a type) and a blank line. Used by WWWForm too.
        internal static string SectionHeader(string boundary, string name, string fileName, string contentType)
        {
            var head = new StringBuilder("--").Append(boundary).Append("\r\nContent-Disposition: form-data; name=\"").Append(name).Append('"');
            if (fileName != null) head.Append("; filename=\"").Append(fileName).Append('"');
            head.Append("\r\n");
            if (contentType != null) head.Append("Content-Type: ").Append(contentType).Append("\r\n");
            return head.Append("\r\n").ToString();
        }
    }
}
