// Stands in for the Unity engine (UnityEngine): UnityEngine.Networking, UnityWebRequest doing real HTTP with HttpClient (file:// reads files),
// download/upload handlers, and UnityEngine.WWW / WWWForm built on it. Completion is published on the main thread at the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbCREATE = "CREATE", kHttpVerbDELETE = "DELETE";

        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };
        /// <summary>Stand-in setting: the time limit when `timeout` is 0 (seconds).</summary>
        public static int DefaultTimeoutSeconds = 30;

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> m_ResponseHeaders;
        CancellationTokenSource m_Cts;
        UnityWebRequestAsyncOperation m_Op;
        bool m_Sent;

        public UnityWebRequest() { method = kHttpVerbGET; }
        public UnityWebRequest(string url) : this() { this.url = url; }
        public UnityWebRequest(Uri uri) : this(uri?.ToString()) { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(Uri uri, string method) : this(uri?.ToString(), method) { }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }
        public UnityWebRequest(Uri uri, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(uri?.ToString(), method, downloadHandler, uploadHandler) { }

        public string url { get; set; }
        public Uri uri { get => url == null ? null : new Uri(url); set => url = value?.ToString(); }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        /// <summary>
        /// Stored but never consulted: this stub never calls ValidateCertificate, while Unity calls
        /// an assigned handler to accept or reject the server certificate.
        /// </summary>
        public CertificateHandler certificateHandler { get; set; }
        public int timeout { get; set; }
        /// <summary>
        /// Stored but ignored: redirects follow the shared HttpClientHandler's own limit, while
        /// Unity stops at this count and fails the request.
        /// </summary>
        public int redirectLimit { get; set; } = 32;
        public bool useHttpContinue { get; set; } = true;
        public bool chunkedTransfer { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;
        public bool isModifiable => !m_Sent;
        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public float downloadProgress { get; private set; } = -1f;
        public float uploadProgress { get; private set; } = -1f;
        public ulong downloadedBytes { get; private set; }
        public ulong uploadedBytes { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Get(Uri uri) => Get(uri.ToString());
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);
        public static UnityWebRequest Delete(Uri uri) => Delete(uri.ToString());
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);
        public static UnityWebRequest Head(Uri uri) => Head(uri.ToString());
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        public static UnityWebRequest Put(Uri uri, byte[] bodyData) => Put(uri.ToString(), bodyData);
        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
        public static UnityWebRequest Put(Uri uri, string bodyData) => Put(uri.ToString(), bodyData);
        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            if (!string.IsNullOrEmpty(postData)) r.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(WWWTranscoder.DataEncode(postData, Encoding.UTF8))) { contentType = "application/x-www-form-urlencoded" };
            return r;
        }
        public static UnityWebRequest Post(Uri uri, string postData) => Post(uri.ToString(), postData);
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType });
            return r;
        }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            if (formData != null)
            {
                var data = formData.data;
                if (data.Length > 0) r.uploadHandler = new UploadHandlerRaw(data) { contentType = formData.headers["Content-Type"] };
                foreach (var kv in formData.headers) if (kv.Key != "Content-Type") r.SetRequestHeader(kv.Key, kv.Value);
            }
            return r;
        }
        public static UnityWebRequest Post(Uri uri, WWWForm formData) => Post(uri.ToString(), formData);
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            var data = SerializeSimpleForm(formFields);
            if (data.Length > 0) r.uploadHandler = new UploadHandlerRaw(data) { contentType = "application/x-www-form-urlencoded" };
            return r;
        }
        public static UnityWebRequest Post(Uri uri, Dictionary<string, string> formFields) => Post(uri.ToString(), formFields);
        public static byte[] SerializeSimpleForm(Dictionary<string, string> formFields)
        {
            var s = string.Join("&", (formFields ?? new Dictionary<string, string>()).Select(kv => EscapeURL(kv.Key) + "=" + EscapeURL(kv.Value ?? "")));
            return Encoding.UTF8.GetBytes(s);
        }
        public static string EscapeURL(string s) => WWWTranscoder.URLEncode(s, Encoding.UTF8);
        public static string EscapeURL(string s, Encoding e) => WWWTranscoder.URLEncode(s, e);
        public static string UnEscapeURL(string s) => s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' '));
        /// <summary>
        /// The encoding argument is ignored: the text is always decoded as UTF-8 by
        /// Uri.UnescapeDataString.
        /// </summary>
        public static string UnEscapeURL(string s, Encoding e) => UnEscapeURL(s);
        /// <summary>
        /// Does nothing, while Unity clears its stored cookies. The shared HttpClientHandler keeps
        /// cookies by default, so cookies persist across requests for the whole process.
        /// </summary>
        public static void ClearCookieCache() { }
        public static void ClearCookieCache(Uri uri) { }

        public void SetRequestHeader(string name, string value)
        {
            if (m_Sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot modify headers");
            m_Headers[name] = value;
        }
        public string GetRequestHeader(string name) => m_Headers.TryGetValue(name, out var v) ? v : null;
        public string GetResponseHeader(string name) => m_ResponseHeaders != null && m_ResponseHeaders.TryGetValue(name, out var v) ? v : null;
        public Dictionary<string, string> GetResponseHeaders() => m_ResponseHeaders;

        [Obsolete("Use SendWebRequest.")] public AsyncOperation Send() => SendWebRequest();
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns the first operation, while Unity throws
            // InvalidOperationException when a request is sent twice.
            if (m_Sent) return m_Op;
            m_Sent = true;
            m_Op = new UnityWebRequestAsyncOperation { webRequest = this };
            downloadProgress = 0f; uploadProgress = 0f;
            // In Unity a timeout of 0 means no time limit. Here 0 falls back to
            // DefaultTimeoutSeconds, so a request that runs longer ends as ConnectionError
            // "Request timeout".
            int secs = timeout > 0 ? timeout : DefaultTimeoutSeconds;
            m_Cts = new CancellationTokenSource(TimeSpan.FromSeconds(secs));
            var token = m_Cts.Token;
            Task.Run(async () =>
            {
                long code = 0; string err = null; Result res; byte[] body = null; var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                try
                {
                    if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    {
                        string path = new Uri(url).LocalPath;
                        body = File.ReadAllBytes(path);
                        code = 200; res = Result.Success;
                    }
                    else
                    {
                        using var req = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url);
                        if (uploadHandler != null && uploadHandler.data != null)
                        {
                            req.Content = new ByteArrayContent(uploadHandler.data);
                            var ct = uploadHandler.contentType ?? GetRequestHeader("Content-Type") ?? "application/octet-stream";
                            req.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
                        }
                        foreach (var kv in m_Headers)
                        {
                            if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { if (req.Content != null) { req.Content.Headers.Remove("Content-Type"); req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value); } continue; }
                            if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value)) req.Content?.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        }
                        using var resp = await s_Client.SendAsync(req, token).ConfigureAwait(false);
                        code = (long)resp.StatusCode;
                        foreach (var h in resp.Headers) headers[h.Key] = string.Join(", ", h.Value);
                        foreach (var h in resp.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
                        body = await resp.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                        if (code >= 400) { res = Result.ProtocolError; err = "HTTP/1.1 " + code + " " + resp.ReasonPhrase; }
                        else res = Result.Success;
                    }
                }
                catch (OperationCanceledException) { res = Result.ConnectionError; err = m_Aborted ? "Request aborted" : "Request timeout"; }
                catch (Exception e) { res = Result.ConnectionError; err = e is HttpRequestException ? "Cannot connect to destination host" : e.Message; }
                PlayerLoopDriver.RunNextFrame(() => Complete(code, err, res, body, headers));
            });
            return m_Op;
        }
        bool m_Aborted;

        void Complete(long code, string err, Result res, byte[] body, Dictionary<string, string> headers)
        {
            if (isDone) return;
            responseCode = code; error = err; m_ResponseHeaders = headers;
            if (body != null && downloadHandler != null)
            {
                try { downloadHandler.Receive(body); }
                catch (Exception e) { res = Result.DataProcessingError; error = e.Message; }
            }
            if (downloadHandler != null) downloadHandler.m_Done = true;
            result = res;
            downloadedBytes = (ulong)(body?.Length ?? 0);
            uploadedBytes = (ulong)(uploadHandler?.data?.Length ?? 0);
            downloadProgress = 1f; uploadProgress = 1f;
            isDone = true;
            m_Op.SetDone();
        }

        public void Abort()
        {
            if (isDone || !m_Sent) return;
            m_Aborted = true;
            m_Cts?.Cancel();
        }

        public void Dispose()
        {
            m_Cts?.Dispose(); m_Cts = null;
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
            if (disposeCertificateHandlerOnDispose) certificateHandler?.Dispose();
        }
    }

    public class DownloadHandler : IDisposable
    {
        internal bool m_Done;
        protected DownloadHandler() { }
        public bool isDone => m_Done;
        /// <summary>
        /// Always null here. Unity reports handler failures through this property, while this stub
        /// records a failure from Receive only on the request, as DataProcessingError in Complete.
        /// </summary>
        public string error => null;
        public byte[] data => GetData();
        public string text => GetText();
        public NativeArrayStandIn nativeData => new NativeArrayStandIn(GetData());
        protected virtual byte[] GetData() => null;
        protected virtual string GetText() { var d = GetData(); return d == null ? null : Encoding.UTF8.GetString(d); }
        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;
        protected virtual void ReceiveContentLengthHeader(ulong contentLength) { }
        protected virtual void CompleteContent() { }
        protected virtual float GetProgress() => m_Done ? 1f : 0f;
        /// <summary>
        /// The whole body reaches ReceiveData in one call after the download has finished, and its
        /// return value is ignored. Unity calls ReceiveData for each chunk as it arrives and stops
        /// the download when it returns false.
        /// </summary>
        internal virtual void Receive(byte[] body) { ReceiveContentLengthHeader((ulong)body.Length); ReceiveData(body, body.Length); CompleteContent(); }
        public virtual void Dispose() { }
        protected static T GetCheckedDownloader<T>(UnityWebRequest www) where T : DownloadHandler
        {
            if (www == null) throw new NullReferenceException("Cannot get content from a null UnityWebRequest object");
            if (!www.isDone) throw new InvalidOperationException("Cannot get content from an unfinished UnityWebRequest object");
            if (www.isNetworkError) throw new InvalidOperationException(www.error);
            return (T)www.downloadHandler;
        }
    }

    /// <summary>What DownloadHandler.nativeData gives: the bytes (NativeArray is not stood in).</summary>
    public readonly struct NativeArrayStandIn
    {
        readonly byte[] m_Data;
        public NativeArrayStandIn(byte[] d) { m_Data = d ?? new byte[0]; }
        public int Length => m_Data.Length;
        public byte this[int i] => m_Data[i];
        public byte[] ToArray() => (byte[])m_Data.Clone();
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        byte[] m_Data;
        public DownloadHandlerBuffer() { }
        protected override byte[] GetData() => m_Data;
        internal override void Receive(byte[] body) { m_Data = body; }
        public static string GetContent(UnityWebRequest www) => GetCheckedDownloader<DownloadHandlerBuffer>(www).text;
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string m_Path;
        public DownloadHandlerFile(string path) { m_Path = path; }
        public DownloadHandlerFile(string path, bool append) { m_Path = path; this.append = append; }
        /// <summary>
        /// Stored but ignored: an aborted request never reaches Receive, so no file is written, and
        /// nothing is deleted. Unity removes the partly written file when this flag is set.
        /// </summary>
        public bool removeFileOnAbort { get; set; }
        bool append;
        internal override void Receive(byte[] body)
        {
            var dir = Path.GetDirectoryName(m_Path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            if (append) using (var f = new FileStream(m_Path, FileMode.Append)) f.Write(body, 0, body.Length);
            else File.WriteAllBytes(m_Path, body);
        }
        protected override byte[] GetData() => throw new NotSupportedException("Raw data access is not supported");
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        byte[] m_Data; Texture2D m_Texture; readonly bool m_Readable = true;
        public DownloadHandlerTexture() { }
        public DownloadHandlerTexture(bool readable) { m_Readable = readable; }
        protected override byte[] GetData() => m_Data;
        internal override void Receive(byte[] body) { m_Data = body; }
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null) { m_Texture = new Texture2D(2, 2); if (m_Data != null) m_Texture.LoadImage(m_Data, !m_Readable); }
                return m_Texture;
            }
        }
        public static Texture2D GetContent(UnityWebRequest www) => GetCheckedDownloader<DownloadHandlerTexture>(www).texture;
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly string m_Url; byte[] m_Data; AssetBundle m_Bundle;
        /// <summary>
        /// The crc, version and hash arguments and the received bytes are never used. assetBundle
        /// is made only from the URL's file name, whereas Unity loads the bundle from the
        /// downloaded data and fails the request on a crc mismatch.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { m_Url = url; }
        public DownloadHandlerAssetBundle(string url, uint version, uint crc) { m_Url = url; }
        public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc) { m_Url = url; }
        protected override byte[] GetData() => throw new NotSupportedException("Raw data access is not supported for asset bundles");
        internal override void Receive(byte[] body) { m_Data = body; }
        public AssetBundle assetBundle => m_Bundle ?? (m_Bundle = AssetBundle.Make(Path.GetFileName(m_Url ?? "bundle")));
        public static AssetBundle GetContent(UnityWebRequest www) => GetCheckedDownloader<DownloadHandlerAssetBundle>(www).assetBundle;
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        protected UploadHandler() { }
        public byte[] data => m_Data;
        public string contentType { get; set; }
        /// <summary>
        /// Fixed at 1, while Unity reports how much of the body has been sent.
        /// </summary>
        public float progress => 1f;
        public virtual void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }
    public sealed class UploadHandlerFile : UploadHandler
    {
        public UploadHandlerFile(string filePath) { m_Data = File.Exists(filePath) ? File.ReadAllBytes(filePath) : new byte[0]; }
    }

    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(true), null);
        public static UnityWebRequest GetTexture(Uri uri) => GetTexture(uri.ToString());
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
        public static UnityWebRequest GetTexture(Uri uri, bool nonReadable) => GetTexture(uri.ToString(), nonReadable);
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => GetAssetBundle(uri, 0u);
        public static UnityWebRequest GetAssetBundle(Uri uri) => GetAssetBundle(uri.ToString(), 0u);
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, version, crc), null);
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc = 0) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, hash, crc), null);
    }

    internal static class WWWTranscoder
    {
        internal static string URLEncode(string s, Encoding e)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Returns the text unchanged, so Post(string, string) sends postData exactly as given. In
        /// Unity, DataEncode percent-encodes the data first.
        /// </summary>
        internal static string DataEncode(string s, Encoding e) => s;
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    public class WWWForm
    {
        readonly List<(string name, byte[] data, string fileName, string mime)> m_Fields = new List<(string, byte[], string, string)>();
        bool m_Multipart;
        readonly string m_Boundary = "----standin" + Guid.NewGuid().ToString("N").Substring(0, 16);
        public WWWForm() { }
        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => m_Fields.Add((fieldName, e.GetBytes(value ?? ""), null, "text/plain; charset=\"" + e.WebName + "\""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }
        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded"
        };
        public byte[] data
        {
            get
            {
                if (!m_Multipart)
                    return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => WWWTranscoder.URLEncode(f.name, Encoding.UTF8) + "=" + WWWTranscoder.URLEncode(Encoding.UTF8.GetString(f.data), Encoding.UTF8))));
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in m_Fields)
                {
                    W("--" + m_Boundary + "\r\n");
                    W("Content-Type: " + f.mime + "\r\n");
                    W("Content-disposition: form-data; name=\"" + f.name + "\"" + (f.fileName != null ? "; filename=\"" + f.fileName + "\"" : "") + "\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length);
                    W("\r\n");
                }
                W("--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    [Obsolete("Use UnityWebRequest.")]
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest m_Request;
        public WWW(string url) { m_Request = UnityWebRequest.Get(url); m_Request.SendWebRequest(); }
        public WWW(string url, WWWForm form) { m_Request = form == null ? UnityWebRequest.Get(url) : UnityWebRequest.Post(url, form); m_Request.SendWebRequest(); }
        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Request = new UnityWebRequest(url, postData == null ? "GET" : "POST", new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" });
            if (headers != null) foreach (var kv in headers) m_Request.SetRequestHeader(kv.Key, kv.Value);
            m_Request.SendWebRequest();
        }
        public WWW(string url, byte[] postData, Hashtable headers)
            : this(url, postData, headers?.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value?.ToString())) { }
        /// <summary>
        /// The version, crc and hash arguments are ignored and nothing is cached, so every call
        /// starts a fresh download. Unity instead reuses a cached bundle whose version matches.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc = 0) => new WWW(url);
        public static string EscapeURL(string s) => UnityWebRequest.EscapeURL(s);
        public static string EscapeURL(string s, Encoding e) => UnityWebRequest.EscapeURL(s, e);
        public static string UnEscapeURL(string s) => UnityWebRequest.UnEscapeURL(s);
        public static string UnEscapeURL(string s, Encoding e) => UnityWebRequest.UnEscapeURL(s);

        public override bool keepWaiting => !m_Request.isDone;
        public bool isDone => m_Request.isDone;
        public string url => m_Request.url;
        public float progress => m_Request.isDone ? 1f : 0f;
        public float uploadProgress => m_Request.isDone ? 1f : 0f;
        public int bytesDownloaded => (int)m_Request.downloadedBytes;
        public string error => !m_Request.isDone ? null : m_Request.result == UnityWebRequest.Result.Success ? null : (m_Request.error ?? ("" + m_Request.responseCode));
        public byte[] bytes => m_Request.isDone ? (m_Request.downloadHandler?.data ?? new byte[0]) : new byte[0];
        public string text => m_Request.isDone ? (m_Request.downloadHandler?.text ?? "") : "";
        public Dictionary<string, string> responseHeaders => m_Request.GetResponseHeaders() ?? new Dictionary<string, string>();
        public Texture2D texture { get { var t = new Texture2D(2, 2); var b = bytes; if (b.Length > 0) t.LoadImage(b); return t; } }
        public Texture2D textureNonReadable => texture;
        public AssetBundle assetBundle => AssetBundle.Make(System.IO.Path.GetFileName(url ?? "bundle"));
        /// <summary>
        /// The downloaded bytes are never decoded. The clip comes from PlaceholderFactory and is
        /// named after the URL's file name, while Unity builds the clip from the received audio
        /// data.
        /// </summary>
        public AudioClip GetAudioClip() => PlaceholderFactory.Create(typeof(AudioClip), System.IO.Path.GetFileNameWithoutExtension(url ?? "clip")) as AudioClip;
        public AudioClip GetAudioClip(bool threeD) => GetAudioClip();
        public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip();
        public void LoadImageIntoTexture(Texture2D texture) { var b = bytes; if (texture != null && b.Length > 0) texture.LoadImage(b); }
        public void Dispose() => m_Request.Dispose();
        public ThreadPriority threadPriority { get; set; }
    }
}
