/*
 * Imitates Google's Photos Library listing and search calls, the baseUrl media bytes and the OAuth
 * authorize and token steps with an HttpListener on a loopback port, answering from a MediaLibrary
 * over a folder. AcceptLoop hands each request to Handle, with at most eight running at once.
 * Handle records the request in Requests and sends /media/ paths straight to ServeMedia. Other
 * requests first wait out Delay, and /token and /v1/ calls may use up one FailNext. Access and
 * page tokens are HMACs under a per-instance key, and refresh tokens under a key derived from the
 * folder and account.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace GoogleStandIn
{
    /// <summary>
    /// Stands in for Google's Photos Library API (albums.list, mediaItems.list, mediaItems.search,
    /// the baseUrl media bytes) and Google's OAuth servers (authorization redirect, token endpoint),
    /// answering from a folder of media files on 127.0.0.1 with a free port. See README.md.
    /// </summary>
    public sealed class GoogleServer : IDisposable
    {
        public const int AlbumPageDefault = 20, AlbumPageMax = 50, MediaPageDefault = 25, MediaPageMax = 100;
        private const int MaxConcurrentRequests = 8;
        private const int MaxBodyBytes = 64 * 1024;
        private const string DefaultScope = "https://www.googleapis.com/auth/photoslibrary.readonly openid email profile";

        private readonly HttpListener _listener;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly SemaphoreSlim _slots = new SemaphoreSlim(MaxConcurrentRequests);
        private readonly Task _loop;
        /// <summary>
        /// The key is drawn anew for each server, so access tokens and page tokens from one
        /// instance are refused by the next. At Google, an unexpired access token stays valid.
        /// </summary>
        private readonly byte[] _accessKey = RandomNumberGenerator.GetBytes(32);
        private readonly byte[] _refreshKey;
        private readonly ConcurrentDictionary<string, IssuedCode> _issuedCodes = new ConcurrentDictionary<string, IssuedCode>();
        private readonly ConcurrentDictionary<string, bool> _usedCodes = new ConcurrentDictionary<string, bool>();
        private int _failNext;

        private sealed class IssuedCode
        {
            public string ClientId, RedirectUri, Challenge, Method, Scope;
            public DateTime ExpiresUtc;
        }

        public MediaLibrary Library { get; }
        /// <summary>http://127.0.0.1:PORT (no trailing slash); both the API and the OAuth base URL.</summary>
        public string Url { get; }
        public string AccountEmail => Library.AccountEmail;
        public string AccountName => Library.AccountName;

        /// <summary>Every answer (except media bytes) waits this long first.</summary>
        public TimeSpan Delay { get; set; }
        /// <summary>The next N token/API calls answer FailStatus.</summary>
        public int FailNext { get => Volatile.Read(ref _failNext); set => Volatile.Write(ref _failNext, value); }
        public int FailStatus { get; set; } = 500;
        /// <summary>Seconds an access token lives (expires_in).</summary>
        public int TokenLifetime { get; set; } = 3600;
        /// <summary>"METHOD path?query body" of each call, in arrival order.</summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        public GoogleServer(string mediaFolder)
        {
            Library = new MediaLibrary(mediaFolder);
            _refreshKey = SHA256.HashData(Encoding.UTF8.GetBytes("refresh|" + Library.Root + "|" + Library.AccountEmail));
            HttpListenerException last = null;
            for (int attempt = 0; attempt < 10 && _listener == null; attempt++)
            {
                var port = FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                    _listener = listener;
                    Url = "http://127.0.0.1:" + port;
                }
                catch (HttpListenerException e)
                {
                    last = e;
                    listener.Close();
                }
            }
            if (_listener == null) throw (Exception)last ?? new InvalidOperationException("no free port");
            _loop = Task.Run(AcceptLoop);
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            if (_stop.IsCancellationRequested) return;
            _stop.Cancel();
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
            try { _loop.Wait(TimeSpan.FromSeconds(5)); } catch (AggregateException) { }
        }

        private async Task AcceptLoop()
        {
            while (!_stop.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    await _slots.WaitAsync(_stop.Token);
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (_stop.IsCancellationRequested) { return; }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                _ = Task.Run(async () =>
                {
                    try { await Handle(context); }
                    catch (Exception) { try { context.Response.Abort(); } catch (Exception) { } }
                    finally { _slots.Release(); }
                });
            }
        }

        private async Task Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = request.Url.AbsolutePath;
            string body = "";
            if (request.HasEntityBody)
            {
                if (request.ContentLength64 > MaxBodyBytes) { await Error(response, 413, "FAILED_PRECONDITION", "body too large"); return; }
                using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
                var buffer = new char[MaxBodyBytes + 1];
                int read, total = 0;
                while (total <= MaxBodyBytes && (read = await reader.ReadAsync(buffer, total, buffer.Length - total)) > 0) total += read;
                body = new string(buffer, 0, Math.Min(total, MaxBodyBytes));
            }
            Requests.Enqueue(request.HttpMethod + " " + path + request.Url.Query + (body.Length > 0 ? " " + body : ""));

            if (path.StartsWith("/media/", StringComparison.Ordinal)) { await ServeMedia(request, response, path.Substring(7)); return; }

            if (Delay > TimeSpan.Zero)
            {
                try { await Task.Delay(Delay, _stop.Token); } catch (TaskCanceledException) { response.Abort(); return; }
            }

            if (path == "/o/oauth2/v2/auth" && request.HttpMethod == "GET") { await Authorize(request, response); return; }

            bool counted = path == "/token" || path.StartsWith("/v1/", StringComparison.Ordinal);
            if (counted && TakeFailure())
            {
                await Error(response, FailStatus, "INTERNAL", "Internal error encountered.");
                return;
            }

            if (path == "/token" && request.HttpMethod == "POST") { await Token(response, HttpUtility.ParseQueryString(body)); return; }
            if (path.StartsWith("/v1/", StringComparison.Ordinal))
            {
                var auth = request.Headers["Authorization"] ?? "";
                if (!auth.StartsWith("Bearer ", StringComparison.Ordinal) || !ValidAccessToken(auth.Substring(7).Trim()))
                {
                    await Error(response, 401, "UNAUTHENTICATED", "Request had invalid authentication credentials. Expected OAuth 2 access token.");
                    return;
                }
                var query = HttpUtility.ParseQueryString(request.Url.Query);
                if (path == "/v1/albums" && request.HttpMethod == "GET") { await ListAlbums(response, query["pageSize"], query["pageToken"]); return; }
                if (path == "/v1/mediaItems" && request.HttpMethod == "GET") { await ListMedia(response, null, null, query["pageSize"], query["pageToken"]); return; }
                if (path == "/v1/mediaItems:search" && request.HttpMethod == "POST") { await Search(response, body); return; }
            }
            await Error(response, 404, "NOT_FOUND", "Requested entity was not found.");
        }

        private bool TakeFailure()
        {
            while (true)
            {
                int left = Volatile.Read(ref _failNext);
                if (left <= 0) return false;
                if (Interlocked.CompareExchange(ref _failNext, left - 1, left) == left) return true;
            }
        }

        // ---- OAuth ----

        /// <summary>No sign-in page: whoever asks is the folder's test account; redirects at once.</summary>
        private async Task Authorize(HttpListenerRequest request, HttpListenerResponse response)
        {
            var q = HttpUtility.ParseQueryString(request.Url.Query);
            var redirect = q["redirect_uri"];
            if (string.IsNullOrEmpty(redirect) || q["response_type"] != "code")
            {
                await Json(response, 400, new JsonObject { ["error"] = "invalid_request", ["error_description"] = "redirect_uri and response_type=code are required" });
                return;
            }
            var code = "4/" + MediaLibrary.Base64Url(RandomNumberGenerator.GetBytes(24));
            _issuedCodes[code] = new IssuedCode
            {
                ClientId = q["client_id"] ?? "", RedirectUri = redirect, Challenge = q["code_challenge"],
                Method = q["code_challenge_method"] ?? "plain", Scope = q["scope"], ExpiresUtc = DateTime.UtcNow.AddMinutes(10),
            };
            var location = redirect + (redirect.Contains('?') ? "&" : "?") + "code=" + Uri.EscapeDataString(code)
                + (q["state"] != null ? "&state=" + Uri.EscapeDataString(q["state"]) : "")
                + "&scope=" + Uri.EscapeDataString(q["scope"] ?? DefaultScope);
            response.StatusCode = 302;
            response.RedirectLocation = location;
            response.Close();
        }

        private async Task Token(HttpListenerResponse response, System.Collections.Specialized.NameValueCollection form)
        {
            var grant = form["grant_type"];
            if (grant == "authorization_code")
            {
                var code = form["code"];
                if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(form["redirect_uri"]))
                {
                    await TokenError(response, "invalid_request", "Missing required parameter: " + (string.IsNullOrEmpty(code) ? "code" : "redirect_uri"));
                    return;
                }
                if (!_usedCodes.TryAdd(code, true)) { await TokenError(response, "invalid_grant", "Bad Request"); return; }
                string scope = DefaultScope;
                // A code that this server never issued still succeeds once here, with DefaultScope
                // and no client, redirect or verifier check. Google answers invalid_grant for a
                // code it did not issue.
                if (_issuedCodes.TryRemove(code, out var issued))
                {
                    // A code this server issued is bound to its client, redirect and PKCE challenge.
                    if (issued.ExpiresUtc < DateTime.UtcNow) { await TokenError(response, "invalid_grant", "Code expired"); return; }
                    if (issued.RedirectUri != form["redirect_uri"]) { await TokenError(response, "redirect_uri_mismatch", "Bad Request"); return; }
                    if (issued.ClientId != (form["client_id"] ?? "")) { await TokenError(response, "invalid_client", "The OAuth client was not found."); return; }
                    if (!string.IsNullOrEmpty(issued.Challenge))
                    {
                        var verifier = form["code_verifier"];
                        if (string.IsNullOrEmpty(verifier)) { await TokenError(response, "invalid_grant", "Missing code verifier."); return; }
                        var expected = issued.Method == "S256"
                            ? MediaLibrary.Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)))
                            : verifier;
                        if (expected != issued.Challenge) { await TokenError(response, "invalid_grant", "Invalid code verifier."); return; }
                    }
                    scope = issued.Scope ?? DefaultScope;
                }
                var tokens = Tokens(form["client_id"] ?? "", scope);
                tokens["refresh_token"] = RefreshToken();
                await Json(response, 200, tokens);
                return;
            }
            if (grant == "refresh_token")
            {
                if (!ValidRefreshToken(form["refresh_token"])) { await TokenError(response, "invalid_grant", "Token has been expired or revoked."); return; }
                // The scope returned here is DefaultScope whatever the original code was granted.
                // Google reports the scopes of the original grant. client_id is not checked
                // against anything.
                await Json(response, 200, Tokens(form["client_id"] ?? "", DefaultScope));
                return;
            }
            await TokenError(response, "unsupported_grant_type", "Invalid grant_type: " + grant);
        }

        private JsonObject Tokens(string clientId, string scope)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var header = new JsonObject { ["alg"] = "none", ["typ"] = "JWT" };
            var payload = new JsonObject
            {
                ["iss"] = Url, ["azp"] = clientId, ["aud"] = clientId, ["sub"] = Subject(),
                ["email"] = AccountEmail, ["email_verified"] = true, ["name"] = AccountName,
                ["iat"] = now, ["exp"] = now + TokenLifetime,
            };
            // An unsigned JWT: header.payload. (empty signature).
            var idToken = B64(header.ToJsonString()) + "." + B64(payload.ToJsonString()) + ".";
            return new JsonObject
            {
                ["access_token"] = AccessToken(now + TokenLifetime), ["expires_in"] = TokenLifetime,
                ["scope"] = scope, ["token_type"] = "Bearer", ["id_token"] = idToken,
            };
        }

        private string Subject()
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(AccountEmail));
            return (BitConverter.ToUInt64(hash, 0) % 1000000000000000000UL).ToString(CultureInfo.InvariantCulture);
        }

        private static string B64(string text) => MediaLibrary.Base64Url(Encoding.UTF8.GetBytes(text));

        private static string Mac(byte[] key, string payload) => MediaLibrary.Base64Url(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(payload)));

        private string AccessToken(long expires)
        {
            var payload = B64(AccountEmail + "|" + expires.ToString(CultureInfo.InvariantCulture));
            return "ya29." + payload + "." + Mac(_accessKey, payload);
        }

        private bool ValidAccessToken(string token)
        {
            if (!token.StartsWith("ya29.", StringComparison.Ordinal)) return false;
            var parts = token.Substring(5).Split('.');
            if (parts.Length != 2 || Mac(_accessKey, parts[0]) != parts[1]) return false;
            var text = Encoding.UTF8.GetString(FromB64(parts[0]));
            var bar = text.LastIndexOf('|');
            return bar > 0 && long.TryParse(text.Substring(bar + 1), out var expires) && expires > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>Keyed on the folder and account, so it stays valid when the server restarts.</summary>
        private string RefreshToken()
        {
            var payload = B64(AccountEmail + "|" + MediaLibrary.Base64Url(RandomNumberGenerator.GetBytes(9)));
            return "1//" + payload + "." + Mac(_refreshKey, payload);
        }

        private bool ValidRefreshToken(string token)
        {
            if (string.IsNullOrEmpty(token) || !token.StartsWith("1//", StringComparison.Ordinal)) return false;
            var parts = token.Substring(3).Split('.');
            return parts.Length == 2 && Mac(_refreshKey, parts[0]) == parts[1];
        }

        private static byte[] FromB64(string s)
        {
            s = s.Replace('-', '+').Replace('_', '/');
            try { return Convert.FromBase64String(s + new string('=', (4 - s.Length % 4) % 4)); }
            catch (FormatException) { return new byte[0]; }
        }

        private static Task TokenError(HttpListenerResponse response, string error, string description) =>
            Json(response, error == "invalid_client" ? 401 : 400, new JsonObject { ["error"] = error, ["error_description"] = description });

        // ---- Library API ----

        private async Task ListAlbums(HttpListenerResponse response, string pageSizeText, string pageToken)
        {
            if (!PageSize(pageSizeText, AlbumPageDefault, AlbumPageMax, out var pageSize)) { await Error(response, 400, "INVALID_ARGUMENT", "Invalid page size."); return; }
            var albums = Library.Albums();
            if (!Offset("albums", pageToken, out var offset)) { await Error(response, 400, "INVALID_ARGUMENT", "Invalid page token."); return; }
            var result = new JsonObject();
            var page = albums.Skip(offset).Take(pageSize).ToList();
            if (page.Count > 0) result["albums"] = new JsonArray(page.Select(AlbumJson).ToArray<JsonNode>());
            if (offset + page.Count < albums.Count) result["nextPageToken"] = Token("albums", offset + page.Count);
            await Json(response, 200, result);
        }

        private async Task Search(HttpListenerResponse response, string body)
        {
            string albumId = null, pageSize = null, pageToken = null;
            HashSet<string> types = null;
            try
            {
                using var doc = JsonDocument.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body);
                var root = doc.RootElement;
                if (root.TryGetProperty("albumId", out var a)) albumId = a.GetString();
                if (root.TryGetProperty("pageSize", out var p)) pageSize = p.ValueKind == JsonValueKind.Number ? p.GetInt32().ToString(CultureInfo.InvariantCulture) : p.GetString();
                if (root.TryGetProperty("pageToken", out var t)) pageToken = t.GetString();
                if (root.TryGetProperty("filters", out var f) && f.TryGetProperty("mediaTypeFilter", out var m) && m.TryGetProperty("mediaTypes", out var list))
                    types = new HashSet<string>(list.EnumerateArray().Select(e => e.GetString()));
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException)
            {
                await Error(response, 400, "INVALID_ARGUMENT", "Invalid JSON payload received.");
                return;
            }
            if (albumId != null && types != null) { await Error(response, 400, "INVALID_ARGUMENT", "The album ID cannot be set if filters are used."); return; }
            await ListMedia(response, albumId, types, pageSize, pageToken);
        }

        private async Task ListMedia(HttpListenerResponse response, string albumId, HashSet<string> types, string pageSizeText, string pageToken)
        {
            if (!PageSize(pageSizeText, MediaPageDefault, MediaPageMax, out var pageSize)) { await Error(response, 400, "INVALID_ARGUMENT", "Invalid page size."); return; }
            List<MediaFile> items;
            if (albumId != null)
            {
                var album = Library.Albums().FirstOrDefault(a => a.Id == albumId);
                if (album == null) { await Error(response, 400, "INVALID_ARGUMENT", "Invalid album ID."); return; }
                items = album.Items;
            }
            else
            {
                items = Library.AllItems();
                if (types != null && !types.Contains("ALL_MEDIA"))
                    items = items.Where(i => i.IsVideo ? types.Contains("VIDEO") : types.Contains("PHOTO")).ToList();
            }
            var kind = "media:" + (albumId ?? "") + ":" + (types == null ? "" : string.Join(",", types.OrderBy(t => t, StringComparer.Ordinal)));
            if (!Offset(kind, pageToken, out var offset)) { await Error(response, 400, "INVALID_ARGUMENT", "Invalid page token."); return; }
            var result = new JsonObject();
            var page = items.Skip(offset).Take(pageSize).ToList();
            if (page.Count > 0) result["mediaItems"] = new JsonArray(page.Select(MediaJson).ToArray<JsonNode>());
            if (offset + page.Count < items.Count) result["nextPageToken"] = Token(kind, offset + page.Count);
            await Json(response, 200, result);
        }

        private static bool PageSize(string text, int fallback, int max, out int size)
        {
            size = fallback;
            if (string.IsNullOrEmpty(text)) return true;
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) || value < 0) return false;
            size = value == 0 ? fallback : Math.Min(value, max);
            return true;
        }

        /// <summary>Page tokens are bound to the query that made them.</summary>
        private string Token(string kind, int offset)
        {
            var payload = B64(kind + "|" + offset.ToString(CultureInfo.InvariantCulture));
            return payload + "." + Mac(_accessKey, payload).Substring(0, 16);
        }

        private bool Offset(string kind, string token, out int offset)
        {
            offset = 0;
            if (string.IsNullOrEmpty(token)) return true;
            var parts = token.Split('.');
            if (parts.Length != 2 || Mac(_accessKey, parts[0]).Substring(0, 16) != parts[1]) return false;
            var text = Encoding.UTF8.GetString(FromB64(parts[0]));
            var bar = text.LastIndexOf('|');
            return bar > 0 && text.Substring(0, bar) == kind && int.TryParse(text.Substring(bar + 1), out offset) && offset >= 0;
        }

        private JsonNode AlbumJson(AlbumFolder album)
        {
            var json = new JsonObject
            {
                ["id"] = album.Id, ["title"] = album.Title, ["productUrl"] = Url + "/album/" + album.Id,
                ["mediaItemsCount"] = album.Items.Count.ToString(CultureInfo.InvariantCulture),
            };
            if (album.Items.Count > 0)
            {
                json["coverPhotoBaseUrl"] = BaseUrl(album.Items[0]);
                json["coverPhotoMediaItemId"] = album.Items[0].Id;
            }
            return json;
        }

        private string BaseUrl(MediaFile item) => Url + "/media/" + item.Id;

        private JsonNode MediaJson(MediaFile item)
        {
            var metadata = new JsonObject
            {
                ["creationTime"] = item.CreationTimeUtc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture),
                ["width"] = item.Width.ToString(CultureInfo.InvariantCulture),
                ["height"] = item.Height.ToString(CultureInfo.InvariantCulture),
            };
            if (item.IsVideo) metadata["video"] = new JsonObject { ["fps"] = item.Fps, ["status"] = "READY" };
            else metadata["photo"] = new JsonObject();
            return new JsonObject
            {
                ["id"] = item.Id, ["productUrl"] = Url + "/photo/" + item.Id, ["baseUrl"] = BaseUrl(item),
                ["mimeType"] = item.MimeType, ["filename"] = item.FileName, ["mediaMetadata"] = metadata,
            };
        }

        // ---- media bytes ----

        /// <summary>GET /media/{id}[=w..-h..|=d|=dv]: the file's bytes (no resizing), with byte ranges.</summary>
        private async Task ServeMedia(HttpListenerRequest request, HttpListenerResponse response, string rest)
        {
            // Everything after '=' is dropped, so size and download suffixes never change the
            // answer: each gives the whole original file. Google resizes for =w..-h.., and a
            // video's baseUrl without =dv gives a still image rather than the video bytes.
            var id = rest.Split('=')[0];
            var item = Library.Find(id);
            if (item == null) { response.StatusCode = 404; response.Close(); return; }
            using var file = File.OpenRead(item.Path);
            long start = 0, end = file.Length - 1;
            var range = request.Headers["Range"];
            if (range != null && range.StartsWith("bytes=", StringComparison.Ordinal) && !range.Contains(','))
            {
                var bounds = range.Substring(6).Split('-');
                bool ok = long.TryParse(bounds[0], out var first);
                bool hasLast = bounds.Length > 1 && long.TryParse(bounds[1], out var lastByte) && (end = Math.Min(lastByte, file.Length - 1)) >= 0;
                if (!ok && hasLast) { start = Math.Max(0, file.Length - (end + 1)); end = file.Length - 1; }
                else if (ok) start = first;
                if (start > end || start >= file.Length)
                {
                    response.StatusCode = 416;
                    response.Headers["Content-Range"] = "bytes */" + file.Length;
                    response.Close();
                    return;
                }
                response.StatusCode = 206;
                response.Headers["Content-Range"] = "bytes " + start + "-" + end + "/" + file.Length;
            }
            response.ContentType = item.MimeType;
            response.Headers["Accept-Ranges"] = "bytes";
            response.ContentLength64 = end - start + 1;
            file.Position = start;
            var buffer = new byte[64 * 1024];
            long left = end - start + 1;
            try
            {
                while (left > 0)
                {
                    int read = await file.ReadAsync(buffer, 0, (int)Math.Min(buffer.Length, left), _stop.Token);
                    if (read == 0) break;
                    await response.OutputStream.WriteAsync(buffer, 0, read, _stop.Token);
                    left -= read;
                }
                response.Close();
            }
            catch (Exception) { response.Abort(); }
        }

        // ---- answers ----

        private static Task Error(HttpListenerResponse response, int status, string code, string message) =>
            Json(response, status, new JsonObject
            {
                ["error"] = new JsonObject { ["code"] = status, ["message"] = message, ["status"] = code },
            });

        private static async Task Json(HttpListenerResponse response, int status, JsonNode json)
        {
            var bytes = Encoding.UTF8.GetBytes(json.ToJsonString());
            response.StatusCode = status;
            response.ContentType = "application/json; charset=UTF-8";
            response.ContentLength64 = bytes.Length;
            await response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
