// Stand-in for the Unity engine's networking (UnityEngine.UnityWebRequestModule, UnityWebRequestTextureModule,
// UnityWebRequestWWWModule): UnityWebRequest, its handlers, UnityWebRequestAsyncOperation,
// UnityWebRequestTexture, DownloadHandlerTexture and the legacy WWW.
//
// Requests really run: http/https through System.Net.Http.HttpClient, file:// (or a plain path) from
// disk, on a background task. The result is handed to the main thread with EngineLoop.Post, so isDone
// turns true at the start of a frame, as in Unity, and coroutines yielding the operation (or a WWW) then
// resume. Error texts follow Unity's ("HTTP/1.1 404 Not Found", "Cannot resolve destination host",
// "Request timeout", ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>Receives the response body.</summary>
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        internal bool m_Done;
        internal string m_ContentType;

        /// <summary>The body bytes (null before completion).</summary>
        public byte[] data { get { return GetData(); } }

        /// <summary>The body as text (charset from Content-Type, else UTF-8).</summary>
        public string text { get { return GetText(); } }

        public bool isDone { get { return m_Done; } }
        public string error { get; internal set; }

        protected virtual byte[] GetData() { return m_Data; }

        protected virtual string GetText()
        {
            var d = GetData();
            if (d == null) return null;
            return DecodeText(d, m_ContentType);
        }

        internal static string DecodeText(byte[] d, string contentType)
        {
            Encoding enc = Encoding.UTF8;
            if (contentType != null)
            {
                int i = contentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                if (i >= 0)
                {
                    var cs = contentType.Substring(i + 8).Trim().Trim('"', '\'');
                    int semi = cs.IndexOf(';');
                    if (semi >= 0) cs = cs.Substring(0, semi);
                    try { enc = Encoding.GetEncoding(cs); } catch (ArgumentException) { }
                }
            }
            int skip = enc == Encoding.UTF8 && d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF ? 3 : 0;
            return enc.GetString(d, skip, d.Length - skip);
        }

        internal virtual void Receive(byte[] body, string contentType)
        {
            m_Data = body;
            m_ContentType = contentType;
            m_Done = true;
        }

        public virtual void Dispose() { }
    }

    /// <summary>Keeps the body in memory.</summary>
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer() { }

        public static string GetContent(UnityWebRequest www) { return www.downloadHandler != null ? www.downloadHandler.text : null; }
    }

    /// <summary>Decodes the body into a Texture2D when the request completes.</summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private readonly bool _readable;
        private Texture2D _texture;

        public DownloadHandlerTexture() : this(true) { }
        public DownloadHandlerTexture(bool readable) { _readable = readable; }

        /// <summary>The decoded texture (an 8x8 placeholder if the body is not an image).</summary>
        public Texture2D texture
        {
            get
            {
                if (!m_Done || m_Data == null) return null;
                if (ReferenceEquals(_texture, null))
                {
                    _texture = new Texture2D(2, 2);
                    if (!_texture.LoadImage(m_Data, !_readable)) error = "Texture could not be decoded";
                }
                return _texture;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            var h = www.downloadHandler as DownloadHandlerTexture;
            if (h == null) throw new InvalidOperationException("The request's downloadHandler is not a DownloadHandlerTexture");
            return h.texture;
        }
    }

    /// <summary>Supplies the request body.</summary>
    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }

    /// <summary>The AsyncOperation returned by SendWebRequest.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; private set; }

        public override bool isDone { get { return webRequest.isDone; } }
        /// <summary>
        /// Because downloadProgress here changes only when the request completes, this progress
        /// reads 0 for the whole transfer and then jumps to 1, whereas Unity reports intermediate
        /// values while data arrives.
        /// </summary>
        public override float progress { get { return webRequest.isDone ? 1f : webRequest.downloadProgress * 0.99f; } }

        internal void Finish() { SetDone(); }
    }

    /// <summary>An HTTP (or file) request.</summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbDELETE = "DELETE";

        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = true })
        {
            Timeout = Timeout.InfiniteTimeSpan,
        };

        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> _responseHeaders;
        private UnityWebRequestAsyncOperation _op;
        private CancellationTokenSource _cts;
        private volatile bool _done;
        private bool _sent, _disposed;

        public UnityWebRequest() : this(null, kHttpVerbGET) { }
        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.AbsoluteUri; } }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        /// <summary>Seconds before the request is aborted; 0 = no timeout.</summary>
        public int timeout { get; set; }

        public bool isDone { get { return _done; } }
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError { get { return result == Result.ConnectionError || result == Result.DataProcessingError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        /// <summary>
        /// This is written only in Complete, where it becomes 1, so it reads 0 for the whole
        /// transfer; Unity updates it as the body arrives.
        /// </summary>
        public float downloadProgress { get; private set; }
        /// <summary>
        /// This jumps from 0 to 1 when the request finishes, whereas Unity reports intermediate
        /// values while the body is being sent.
        /// </summary>
        public float uploadProgress { get { return _done ? 1f : 0f; } }
        public ulong downloadedBytes { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }

        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }

        /// <summary>POST of a form-urlencoded string.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var up = new UploadHandlerRaw(string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(EscapeForm(postData)))
            {
                contentType = "application/x-www-form-urlencoded",
            };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        /// <summary>POST of form fields (application/x-www-form-urlencoded).</summary>
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var sb = new StringBuilder();
            if (formFields != null)
                foreach (var kv in formFields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value ?? ""));
                }
            var up = new UploadHandlerRaw(Encoding.UTF8.GetBytes(sb.ToString())) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        /// <summary>POST of a body with an explicit content type (e.g. JSON).</summary>
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            var up = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData ?? "")));
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        // Unity escapes a raw post string as WWWTranscoder.DataEncode does: only characters that are unsafe in a form.
        private static string EscapeForm(string s)
        {
            var sb = new StringBuilder();
            foreach (var b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if (b < 0x80 && (char.IsLetterOrDigit(c) || "-_.!~*'()=&+%".IndexOf(c) >= 0)) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
        public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }

        public void SetRequestHeader(string name, string value)
        {
            if (_sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            _headers[name] = value ?? "";
        }

        public string GetRequestHeader(string name)
        {
            string v;
            return _headers.TryGetValue(name, out v) ? v : "";
        }

        public string GetResponseHeader(string name)
        {
            string v;
            return _responseHeaders != null && _responseHeaders.TryGetValue(name, out v) ? v : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return _responseHeaders != null ? new Dictionary<string, string>(_responseHeaders) : null;
        }

        /// <summary>Starts the request; yield the returned operation (or poll isDone) to wait for it.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_disposed) throw new ObjectDisposedException(nameof(UnityWebRequest));
            if (_sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin request");
            _sent = true;
            _op = new UnityWebRequestAsyncOperation(this);
            _cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            var token = _cts.Token;
            var snapshotHeaders = new Dictionary<string, string>(_headers, StringComparer.OrdinalIgnoreCase);
            var body = uploadHandler != null ? uploadHandler.m_Data : null;
            var bodyType = uploadHandler != null ? uploadHandler.contentType : null;
            var target = url;
            var verb = method ?? kHttpVerbGET;
            Task.Run(() => Transfer(target, verb, snapshotHeaders, body, bodyType, token));
            return _op;
        }

        /// <summary>Cancels a request in flight (it completes with the error "Request aborted").</summary>
        public void Abort()
        {
            if (_cts != null && !_done) { _aborted = true; _cts.Cancel(); }
        }
        private volatile bool _aborted;

        private sealed class Outcome
        {
            public Result Result;
            public string Error;
            public long Code;
            public byte[] Body;
            public string ContentType;
            public Dictionary<string, string> Headers;
        }

        private async Task Transfer(string target, string verb, Dictionary<string, string> headers, byte[] body, string bodyType, CancellationToken token)
        {
            var o = new Outcome();
            try
            {
                string path;
                if (TryLocalPath(target, out path))
                {
                    if (File.Exists(path))
                    {
                        o.Body = await File.ReadAllBytesAsync(path, token).ConfigureAwait(false);
                        o.Result = Result.Success;
                        o.Code = 0; // Unity reports 0 for file:// transfers
                    }
                    else
                    {
                        o.Result = Result.ConnectionError;
                        o.Error = "Cannot connect to destination host";
                    }
                }
                else
                {
                    using (var req = new HttpRequestMessage(new HttpMethod(verb), target))
                    {
                        if (body != null)
                        {
                            req.Content = new ByteArrayContent(body);
                            req.Content.Headers.TryAddWithoutValidation("Content-Type", bodyType ?? "application/octet-stream");
                        }
                        foreach (var kv in headers)
                        {
                            if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && req.Content != null)
                            {
                                req.Content.Headers.Remove("Content-Type");
                                req.Content.Headers.TryAddWithoutValidation("Content-Type", kv.Value);
                            }
                            else if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
                                req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        }
                        using (var resp = await Client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
                        {
                            o.Code = (long)resp.StatusCode;
                            o.Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            foreach (var h in resp.Headers) o.Headers[h.Key] = string.Join(", ", h.Value);
                            foreach (var h in resp.Content.Headers) o.Headers[h.Key] = string.Join(", ", h.Value);
                            o.ContentType = resp.Content.Headers.ContentType != null ? resp.Content.Headers.ContentType.ToString() : null;
                            o.Body = await resp.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                            if (o.Code >= 400)
                            {
                                o.Result = Result.ProtocolError;
                                o.Error = "HTTP/" + resp.Version.Major + "." + resp.Version.Minor + " " + o.Code + " " + resp.ReasonPhrase;
                            }
                            else o.Result = Result.Success;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                o.Result = Result.ConnectionError;
                o.Error = _aborted ? "Request aborted" : "Request timeout";
            }
            catch (HttpRequestException e)
            {
                o.Result = Result.ConnectionError;
                o.Error = DescribeNetworkError(e);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is UriFormatException ||
                                      e is InvalidOperationException || e is NotSupportedException || e is ArgumentException)
            {
                o.Result = Result.ConnectionError;
                o.Error = e is UriFormatException || e is InvalidOperationException || e is NotSupportedException || e is ArgumentException
                    ? "Malformed URL" : "Cannot connect to destination host";
            }
            EngineLoop.Post(() => Complete(o));
        }

        private static string DescribeNetworkError(HttpRequestException e)
        {
            var inner = e.InnerException as System.Net.Sockets.SocketException;
            if (inner != null)
            {
                switch (inner.SocketErrorCode)
                {
                    case System.Net.Sockets.SocketError.HostNotFound:
                    case System.Net.Sockets.SocketError.NoData:
                    case System.Net.Sockets.SocketError.TryAgain:
                        return "Cannot resolve destination host";
                    default:
                        return "Cannot connect to destination host";
                }
            }
            if (e.InnerException is System.Security.Authentication.AuthenticationException) return "Unable to complete SSL connection";
            return "Cannot connect to destination host";
        }

        private void Complete(Outcome o)
        {
            result = o.Result;
            error = o.Error;
            responseCode = o.Code;
            _responseHeaders = o.Headers;
            downloadedBytes = o.Body != null ? (ulong)o.Body.Length : 0;
            downloadProgress = 1f;
            if (downloadHandler != null)
            {
                if (o.Body != null || o.Result == Result.Success) downloadHandler.Receive(o.Body ?? new byte[0], o.ContentType);
                else downloadHandler.m_Done = true;
            }
            _done = true;
            if (_cts != null) { _cts.Dispose(); _cts = null; }
            _op.Finish();
        }

        /// <summary>file:// URLs and plain paths are read from disk.</summary>
        internal static bool TryLocalPath(string target, out string path)
        {
            path = null;
            if (string.IsNullOrEmpty(target)) throw new ArgumentException("URL is empty");
            if (target.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                var rest = target.Substring(5);
                // "file:///x", "file:////abs/x" (a prefix joined to an absolute path), "file://C:/x" all mean a local path
                int slashes = 0;
                while (slashes < rest.Length && (rest[slashes] == '/' || rest[slashes] == '\\')) slashes++;
                rest = rest.Substring(slashes);
                if (rest.Length >= 2 && rest[1] == ':') path = rest;                     // drive letter
                else path = (Path.DirectorySeparatorChar == '/' ? "/" : "") + rest;
                if (!File.Exists(path) && path.IndexOf('%') >= 0)
                {
                    var unescaped = Uri.UnescapeDataString(path);
                    if (File.Exists(unescaped)) path = unescaped;
                }
                return true;
            }
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return false;
            if (target.IndexOf("://", StringComparison.Ordinal) < 0 && (Path.IsPathRooted(target) || File.Exists(target)))
            {
                path = target;
                return true;
            }
            return false;
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            if (!_done && _cts != null) { _aborted = true; _cts.Cancel(); }
            if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
        }
    }

    /// <summary>Requests that download into a texture.</summary>
    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return GetTexture(uri, false); }

        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    /// <summary>
    /// The legacy download object: starts on construction; yield it in a coroutine (it keeps the coroutine
    /// waiting until done) or poll isDone.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest _uwr;

        public WWW(string url)
        {
            this.url = url;
            _uwr = UnityWebRequest.Get(url);
            _uwr.SendWebRequest();
        }

        /// <summary>POST of raw form data.</summary>
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            _uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(),
                postData != null ? new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" } : null);
            _uwr.SendWebRequest();
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            _uwr = new UnityWebRequest(url, postData == null ? UnityWebRequest.kHttpVerbGET : UnityWebRequest.kHttpVerbPOST,
                new DownloadHandlerBuffer(), postData != null ? new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" } : null);
            if (headers != null) foreach (var kv in headers) _uwr.SetRequestHeader(kv.Key, kv.Value);
            _uwr.SendWebRequest();
        }

        public string url { get; private set; }

        public override bool keepWaiting { get { return !_uwr.isDone; } }

        public bool isDone { get { return _uwr.isDone; } }

        public float progress { get { return _uwr.isDone ? 1f : _uwr.downloadProgress; } }

        /// <summary>Null while downloading or on success; the error text otherwise.</summary>
        public string error
        {
            get
            {
                if (!_uwr.isDone) return null;
                if (_uwr.isNetworkError) return _uwr.error;
                if (_uwr.responseCode >= 400) return _uwr.responseCode + " " + ReasonPhrase(_uwr.responseCode);
                return null;
            }
        }

        private static string ReasonPhrase(long code)
        {
            var s = ((HttpStatusCode)code).ToString();
            var sb = new StringBuilder();
            foreach (var c in s)
            {
                if (char.IsUpper(c) && sb.Length > 0) sb.Append(' ');
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>The body bytes (empty if none; empty while downloading).</summary>
        public byte[] bytes
        {
            get
            {
                if (!_uwr.isDone || _uwr.downloadHandler == null) return new byte[0];
                return _uwr.downloadHandler.data ?? new byte[0];
            }
        }

        public int bytesDownloaded { get { return (int)_uwr.downloadedBytes; } }

        public string text
        {
            get
            {
                if (!_uwr.isDone || _uwr.downloadHandler == null) return "";
                return _uwr.downloadHandler.text ?? "";
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return _uwr.GetResponseHeaders() ?? new Dictionary<string, string>(); }
        }

        /// <summary>
        /// A new texture decoded from the body each time it is read (as in Unity); null after a network
        /// error; an 8x8 placeholder if the body is not an image.
        /// </summary>
        public Texture2D texture { get { return CreateTexture(false); } }

        public Texture2D textureNonReadable { get { return CreateTexture(true); } }

        private Texture2D CreateTexture(bool markNonReadable)
        {
            if (!_uwr.isDone)
            {
                Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.\nYou need to yield the download or wait until isDone returns true.");
                return new Texture2D(2, 2);
            }
            if (_uwr.isNetworkError) return null;
            var d = _uwr.downloadHandler != null ? _uwr.downloadHandler.data : null;
            if (d == null) return null;
            var t = new Texture2D(2, 2);
            t.LoadImage(d, markNonReadable);
            return t;
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (!_uwr.isDone || _uwr.downloadHandler == null || _uwr.downloadHandler.data == null) return;
            texture.LoadImage(_uwr.downloadHandler.data);
        }

        public static string EscapeURL(string s) { return UnityWebRequest.EscapeURL(s); }
        public static string UnEscapeURL(string s) { return UnityWebRequest.UnEscapeURL(s); }

        public void Dispose() { _uwr.Dispose(); }
    }
}
