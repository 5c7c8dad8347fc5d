/*
 * Holds one signed-in account and three paged lists: albums, the media of one album or of all, and
 * videos. For sign-in, SetCodeVerifier then SetCode start ExchangeCode, which posts the code to
 * TokenEndpoint and reads email and name from the id token's payload. It then hands the Account to
 * AccountManager. List requests go through Fetch, FetchPage, Authorized and then Send, and a
 * per-list read delegate appends each page, caches albums and media, and returns the next page
 * token. Each list's Generation counter lets Reset or Stop drop answers still on the way. Failures
 * reach OnTimeOut or OnErrorRequest, and callbacks get true or false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using Solutions.GooglePhotosAPI.Model;
using UnityEngine;
using UnityEngine.Networking;
using Album = Solutions.GooglePhotosAPI.Model.GooglePhotos.Album;
using Albums = Solutions.GooglePhotosAPI.Model.GooglePhotos.Albums;
using MediaItem = Solutions.GooglePhotosAPI.Model.GooglePhotos.MediaItem;
using MediaItems = Solutions.GooglePhotosAPI.Model.GooglePhotos.MediaItems;

namespace Solutions.GooglePhotosAPI {
    /// <summary>
    /// Google Photos Library API client: signs an account in (OAuth code + PKCE, refresh token),
    /// and pages through its albums, its media and its videos with UnityWebRequest coroutines.
    /// Every list fetched is kept in CacheDatabase so it can be shown offline.
    ///
    /// Settings: ApiUrl (GOOGLE_PHOTOS_API_URL) and OAuthUrl (GOOGLE_OAUTH_URL), the servers that
    /// stand in for Google's (unset: no server, every request fails, nothing leaves the machine),
    /// RequestTimeOut seconds, AlbumPageSize, MediaPageSize.
    /// </summary>
    public static class GooglePhotos {
        /// <summary>
        /// Read from the environment once, when the class is first used; a later change to the
        /// variable matters only if the field is assigned again.
        /// </summary>
        public static string ApiUrl = Setting("GOOGLE_PHOTOS_API_URL", string.Empty);
        public static string OAuthUrl = Setting("GOOGLE_OAUTH_URL", string.Empty);
        /// <summary>
        /// Seconds per Send. One Authorized call can send up to four requests (refreshes, call and
        /// retry), so it may take several times this.
        /// </summary>
        public static float RequestTimeOut = 30f;
        public static int AlbumPageSize = 50;
        public static int MediaPageSize = 100;

        private const string Source = "GooglePhotos";
        private const string Scope = "https://www.googleapis.com/auth/photoslibrary.readonly openid email profile";

        /// <summary>A request took longer than RequestTimeOut.</summary>
        public static Action OnTimeOut;
        /// <summary>A request failed (network, HTTP or token error).</summary>
        public static Action OnErrorRequest;
        /// <summary>A next page was asked for when the list is complete.</summary>
        public static Action NoMoreItems;

        /// <summary>
        /// The account whose tokens sign every API call; while it is null, list requests fail with
        /// "no account".
        /// </summary>
        private static Account _account;
        private static string _redirectUri;
        /// <summary>
        /// Holds the verifier between SetCodeVerifier and SetCode only.
        /// </summary>
        private static string _codeVerifier;

        private static readonly Paged<Album> AlbumList = new Paged<Album>();
        private static readonly Paged<MediaItem> MediaList = new Paged<MediaItem>();
        private static readonly Paged<MediaItem> VideoList = new Paged<MediaItem>();

        public static bool Authenticated {
            // An expired token still counts as signed in; Authorized refreshes it on the next
            // request.
            get { return _account != null && !string.IsNullOrEmpty(_account._accessToken); }
        }

        internal static string AuthorizationEndpoint {
            // TrimEnd keeps an OAuthUrl that ends in '/' from producing a double slash.
            get { return OAuthUrl.TrimEnd('/') + "/o/oauth2/v2/auth"; }
        }

        internal static string TokenEndpoint {
            get { return OAuthUrl.TrimEnd('/') + "/token"; }
        }

        internal static string OAuthScope {
            get { return Scope; }
        }

        #region sign-in

        public static void SetRedirectURI(string redirectUri) {
            _redirectUri = redirectUri;
        }

        /// <summary>
        /// Exchanges the code of a finished sign-in for tokens; the id token names the account,
        /// which AccountManager stores and announces (NewAccountAdded).
        /// </summary>
        public static void SetCode(string code) {
            // Reading and clearing means a verifier serves one exchange. A SetCode without a fresh
            // SetCodeVerifier sends no code_verifier.
            var verifier = _codeVerifier;
            _codeVerifier = null;
            GooglePhotosRunner.Instance.StartCoroutine(ExchangeCode(code, verifier));
        }

        /// <summary>The PKCE verifier of the sign-in whose code comes next (AuthManager).</summary>
        internal static void SetCodeVerifier(string verifier) {
            _codeVerifier = verifier;
        }

        public static void SetCredentials(Account account) {
            // The lists are cleared whenever the email changes or either account is null. A new
            // Account object with the same email keeps the lists.
            if (account == null || _account == null || account._email != _account._email) {
                ClearMetadata();
            }
            _account = account;
        }

        internal static void ForgetAccount(string email) {
            // Signs out only when the forgotten email is the current one.
            if (_account != null && _account._email == email) SetCredentials(null);
        }

        private static IEnumerator ExchangeCode(string code, string verifier) {
            // The redirect_uri must match the one in the authorization request, which AuthManager
            // stored through SetRedirectURI.
            var form = "grant_type=authorization_code&code=" + Escape(code) + "&client_id=" + Escape(PrivateVars.googleClientId)
                + "&redirect_uri=" + Escape(_redirectUri);
            if (!string.IsNullOrEmpty(verifier)) form += "&code_verifier=" + Escape(verifier);
            var response = new Response();
            // Uses Send rather than Authorized, since the token endpoint needs no bearer. With
            // pending null, StopCoroutines cannot abort this request.
            var send = Send(() => FormPost(TokenEndpoint, form), response, null);
            while (send.MoveNext()) yield return send.Current;

            var auth = response.Ok ? Parse<AccessAuth>(response.Text) : null;
            var idToken = auth != null && string.IsNullOrEmpty(auth.Error) ? ReadIdToken(auth.IdToken) : null;
            // Any failure ends here: a non-2xx answer, unparsable JSON, an error field, an id
            // token without an email, or no access token.
            if (idToken == null || string.IsNullOrEmpty(idToken.Email) || string.IsNullOrEmpty(auth.AccessToken)) {
                Fail(response);
                yield break;
            }
            // The expiry is absolute, Now() plus ExpiresIn, and Authorized compares it against
            // Now().
            var account = new Account(idToken.Email, idToken.Name, auth.AccessToken, auth.RefreshToken, Utils.Now() + auth.ExpiresIn);
            // A repeated consent may leave the refresh token out; the stored one stays valid.
            var known = AccountManager.GetByEmail(idToken.Email);
            if (string.IsNullOrEmpty(account._refreshToken) && known != null) account._refreshToken = known._refreshToken;
            AccountManager.Added(account);
        }

        /// <summary>The payload (second part) of the JWT, base64url-decoded.</summary>
        private static IdToken ReadIdToken(string jwt) {
            var parts = (jwt ?? string.Empty).Split('.');
            if (parts.Length < 2) return null;
            // Turns base64url into base64 and pads to a multiple of four: a length of 22 gets (4 -
            // 2) % 4 = 2 '=' signs, and a length of 24 gets none.
            var payload = parts[1].Replace('-', '+').Replace('_', '/');
            payload += new string('=', (4 - payload.Length % 4) % 4);
            // Bad base64 or bad JSON makes this null, and ExchangeCode then reports the failure.
            try {
                return JsonUtility.FromJson<IdToken>(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            } catch (FormatException) {
                return null;
            } catch (ArgumentException) {
                return null;
            }
        }

        /// <summary>New access token from the refresh token; false when the grant is refused.</summary>
        private static IEnumerator Refresh(Account account, Response result) {
            var form = "grant_type=refresh_token&refresh_token=" + Escape(account._refreshToken) + "&client_id=" + Escape(PrivateVars.googleClientId);
            var send = Send(() => FormPost(TokenEndpoint, form), result, null);
            while (send.MoveNext()) yield return send.Current;
            var auth = result.Ok ? Parse<AccessAuth>(result.Text) : null;
            if (auth == null || !string.IsNullOrEmpty(auth.Error) || string.IsNullOrEmpty(auth.AccessToken)) {
                // A 2xx answer without a usable token is recorded as 400, so result.Ok is false
                // and Authorized stops.
                if (result.Ok) result.Status = 400;
                yield break;
            }
            account._accessToken = auth.AccessToken;
            account._expirationTime = Utils.Now() + auth.ExpiresIn;
            // The stored refresh token is replaced only when the server sends a new one.
            if (!string.IsNullOrEmpty(auth.RefreshToken)) account._refreshToken = auth.RefreshToken;
            AccountManager.Save(account);
        }

        #endregion

        #region lists

        public static Album[] GetAlbums() {
            // Returns the array itself. Append builds a new array for each page, so a kept
            // reference does not see later pages.
            return AlbumList.Items;
        }

        public static MediaItem[] GetMediaItems() {
            return MediaList.Items;
        }

        public static MediaItem[] GetVideoMediaItems() {
            return VideoList.Items;
        }

        /// <summary>First page of the albums; offline, the cached album list instead.</summary>
        public static void RequestAlbumListItems(Action<bool> callback, bool offline) {
            // Resetting first stops any fetch in flight, so it cannot append into the restored
            // list.
            AlbumList.Reset(null);
            if (offline) {
                var cached = Parse<Albums>(CacheDatabase.GetMediaListList(Source, Email()));
                // Restore leaves NextToken null, so a later next-page request raises NoMoreItems
                // instead of fetching.
                Finish(callback, AlbumList.Restore(cached.albums));
                return;
            }
            // Reset cleared the token, so PageQuery adds nothing and the first page is asked for.
            Fetch(AlbumList, callback, token => Get(ApiUrl.TrimEnd('/') + "/v1/albums?pageSize=" + AlbumPageSize + PageQuery(token)), AlbumPage);
        }

        public static void RequestNextAlbumPage(Action<bool> callback) {
            // Items stays null until the first page arrives, so a call before then, even while
            // that page is on its way, starts over from the first page.
            if (AlbumList.Items == null) {
                RequestAlbumListItems(callback, false);
                return;
            }
            Next(AlbumList, callback, token => Get(ApiUrl.TrimEnd('/') + "/v1/albums?pageSize=" + AlbumPageSize + PageQuery(token)), AlbumPage);
        }

        /// <summary>First page of an album's media (all media when albumId is null); offline, the cached list.</summary>
        public static void RequestMediaListItems(Action<bool> callback, string albumId, bool offline) {
            // Key keeps the album id: RequestNextPage compares it, and MediaPage caches under it.
            MediaList.Reset(albumId);
            if (offline) {
                var cached = Parse<MediaItems>(CacheDatabase.GetMediaListList(Source, Email(), albumId));
                Finish(callback, MediaList.Restore(cached.mediaItems));
                return;
            }
            Fetch(MediaList, callback, token => MediaRequest(albumId, token), MediaPage);
        }

        public static void RequestNextPage(Action<bool> callback, string albumId) {
            // Another album, or nothing loaded and nothing pending, starts over. The same album
            // with its first page pending reaches Next, which returns because Busy is set.
            if (MediaList.Key != albumId || MediaList.Items == null && !MediaList.Busy) { // a first page on its way answers it
                RequestMediaListItems(callback, albumId, false);
                return;
            }
            Next(MediaList, callback, token => MediaRequest(albumId, token), MediaPage);
        }

        /// <summary>First page of the account's videos.</summary>
        public static void RequestVideoListItems(Action<bool> callback) {
            VideoList.Reset(null);
            // The video list is never cached: VideoPage writes nothing to CacheDatabase.
            Fetch(VideoList, callback, VideoRequest, VideoPage);
        }

        /// <summary>The next page of videos; the id the caller is looking for does not change the query.</summary>
        public static void RequestNextVideoPage(Action<bool> callback, string cloudId) {
            if (VideoList.Items == null) {
                RequestVideoListItems(callback);
                return;
            }
            Next(VideoList, callback, VideoRequest, VideoPage);
        }

        /// <summary>Forgets every list (albums, media, videos) and drops answers still on the way.</summary>
        public static void ClearMetadata() {
            // Each Reset raises that list's Generation, so its late answers are dropped.
            AlbumList.Reset(null);
            ClearAlbumMetadata();
        }

        /// <summary>Forgets the open album's media (and the video list) so the next album loads afresh.</summary>
        public static void ClearAlbumMetadata() {
            MediaList.Reset(null);
            VideoList.Reset(null);
        }

        /// <summary>Stops the list requests in flight; their callbacks never come.</summary>
        public static void StopCoroutines() {
            // Items and NextToken are kept, so the next page can still be requested later.
            AlbumList.Stop();
            MediaList.Stop();
            VideoList.Stop();
        }

        private static UnityWebRequest MediaRequest(string albumId, string token) {
            // A null album id lists all media with a GET; any other id goes as a search POST with
            // the id in the JSON body.
            if (albumId == null) {
                return Get(ApiUrl.TrimEnd('/') + "/v1/mediaItems?pageSize=" + MediaPageSize + PageQuery(token));
            }
            var body = "{\"albumId\":" + JsonString(albumId) + ",\"pageSize\":" + MediaPageSize
                + (string.IsNullOrEmpty(token) ? string.Empty : ",\"pageToken\":" + JsonString(token)) + "}";
            return JsonPost(ApiUrl.TrimEnd('/') + "/v1/mediaItems:search", body);
        }

        private static UnityWebRequest VideoRequest(string token) {
            // The mediaTypeFilter limits the search to videos; the page token is added only after
            // the first page.
            var body = "{\"pageSize\":" + MediaPageSize + ",\"filters\":{\"mediaTypeFilter\":{\"mediaTypes\":[\"VIDEO\"]}}"
                + (string.IsNullOrEmpty(token) ? string.Empty : ",\"pageToken\":" + JsonString(token)) + "}";
            return JsonPost(ApiUrl.TrimEnd('/') + "/v1/mediaItems:search", body);
        }

        private static string AlbumPage(string json, Paged<Album> list) {
            var page = Parse<Albums>(json);
            list.Append(page.albums);
            // The cache holds every page loaded so far plus the latest token, so an offline view
            // shows as much as was fetched.
            CacheDatabase.SetMediaListList(Source, Email(), JsonUtility.ToJson(new Albums { albums = list.Items, nextPageToken = page.nextPageToken }));
            return page.nextPageToken;
        }

        private static string MediaPage(string json, Paged<MediaItem> list) {
            var page = Parse<MediaItems>(json);
            list.Append(page.mediaItems);
            // A null Key (all media) is stored by CacheDatabase under the same name as an empty
            // id.
            CacheDatabase.SetMediaListList(Source, Email(), list.Key, JsonUtility.ToJson(new MediaItems { mediaItems = list.Items, nextPageToken = page.nextPageToken }));
            return page.nextPageToken;
        }

        private static string VideoPage(string json, Paged<MediaItem> list) {
            var page = Parse<MediaItems>(json);
            list.Append(page.mediaItems);
            return page.nextPageToken;
        }

        private static void Next<T>(Paged<T> list, Action<bool> callback, Func<string, UnityWebRequest> request, Func<string, Paged<T>, string> read) {
            if (list.Busy) return; // the page on its way answers the scroll that asked again
            if (string.IsNullOrEmpty(list.NextToken)) {
                if (NoMoreItems != null) NoMoreItems(); // instead of the callback: nothing new to show
                return;
            }
            Fetch(list, callback, request, read);
        }

        private static void Fetch<T>(Paged<T> list, Action<bool> callback, Func<string, UnityWebRequest> request, Func<string, Paged<T>, string> read) {
            // Stopping first means at most one request runs per list, and it also raises
            // Generation.
            list.Stop();
            list.Busy = true;
            // The generation is captured now and compared in FetchPage once the answer is in.
            int generation = list.Generation;
            // The coroutine is kept so that Stop can end it.
            list.Routine = GooglePhotosRunner.Instance.StartCoroutine(FetchPage(list, generation, callback, request, read));
        }

        private static IEnumerator FetchPage<T>(Paged<T> list, int generation, Action<bool> callback, Func<string, UnityWebRequest> request, Func<string, Paged<T>, string> read) {
            // Read when the coroutine starts: null for a first page, the last page's token
            // otherwise.
            var token = list.NextToken;
            var response = new Response();
            // The list is passed as the pending holder, so Stop can abort the live
            // UnityWebRequest.
            var send = Authorized(() => request(token), response, list);
            while (send.MoveNext()) yield return send.Current;
            if (generation != list.Generation) yield break; // cleared or stopped meanwhile

            // Busy is cleared before the callback, so the callback may ask for the next page at
            // once.
            list.Busy = false;
            list.Routine = null;
            if (!response.Ok) {
                Fail(response);
                Finish(callback, false);
                yield break;
            }
            // An empty or null token marks the last page; a later Next then raises NoMoreItems.
            list.NextToken = read(response.Text, list);
            Finish(callback, true);
        }

        #endregion

        #region requests

        /// <summary>An API call with the account's bearer token, refreshed first when expired and
        /// once more if the server refuses it (401).</summary>
        private static IEnumerator Authorized(Func<UnityWebRequest> make, Response response, IPending pending) {
            // The account is captured here, so a SetCredentials during the request does not change
            // which tokens this call refreshes and sends.
            var account = _account;
            if (account == null) {
                response.Error = "no account";
                yield break;
            }
            // Attempt 0 refreshes only when the token is near expiry. Attempt 1 happens only after
            // a 401 and always refreshes first.
            for (int attempt = 0; attempt < 2; attempt++) {
                // Sixty units of margin: with an expiry of 1000 and Now() at 945, 1000 <= 1005, so
                // the token is refreshed early.
                bool expired = account._expirationTime <= Utils.Now() + 60;
                if ((attempt > 0 || expired) && !string.IsNullOrEmpty(account._refreshToken)) {
                    var refresh = Refresh(account, response);
                    while (refresh.MoveNext()) yield return refresh.Current;
                    // On a failed refresh, the response keeps the refresh's result (400 when
                    // refused), so the caller reports a failure.
                    if (!response.Ok) yield break;
                }
                // Drops the refresh's status and text, so Ok reflects the API call alone.
                response.Clear();
                var send = Send(() => {
                    var request = make();
                    // Read when the request is made, so it is the token a refresh just stored.
                    request.SetRequestHeader("Authorization", "Bearer " + account._accessToken);
                    return request;
                }, response, pending);
                while (send.MoveNext()) yield return send.Current;
                // Retries only after a 401, and only when a refresh token exists; otherwise the
                // answer is returned as it is.
                if (response.Status != 401 || string.IsNullOrEmpty(account._refreshToken)) yield break;
            }
        }

        /// <summary>Sends one request and waits for it, giving up after RequestTimeOut seconds of
        /// real time.</summary>
        private static IEnumerator Send(Func<UnityWebRequest> make, Response response, IPending pending) {
            var request = make();
            // Publishing the request lets Paged.Stop abort it.
            if (pending != null) pending.Request = request;
            var clock = Stopwatch.StartNew();
            request.SendWebRequest();
            while (!request.isDone) {
                if (clock.Elapsed.TotalSeconds > RequestTimeOut) {
                    response.TimedOut = true;
                    response.Error = "Request timeout";
                    // After a timeout the status and text are not read, and Ok stays false through
                    // TimedOut.
                    request.Abort();
                    break;
                }
                yield return null;
            }
            if (!response.TimedOut) {
                response.Status = request.responseCode;
                response.Text = request.downloadHandler != null ? request.downloadHandler.text : null;
                // A responseCode of 0 means no HTTP answer, so Error is set. HTTP error codes
                // leave Error null, and Ok rejects them by range.
                if (response.Status == 0) response.Error = string.IsNullOrEmpty(request.error) ? "no answer" : request.error;
            }
            // If Stop ends this coroutine first, Stop disposes the request itself. Clearing the
            // reference here keeps Stop from touching a disposed request.
            if (pending != null) pending.Request = null;
            request.Dispose();
        }

        private static UnityWebRequest Get(string url) {
            return new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
        }

        private static UnityWebRequest JsonPost(string url, string json) {
            var request = new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(json)));
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        private static UnityWebRequest FormPost(string url, string form) {
            var request = new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(form)));
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return request;
        }

        private static void Fail(Response response) {
            if (response.TimedOut) {
                if (OnTimeOut != null) OnTimeOut();
            } else {
                if (OnErrorRequest != null) OnErrorRequest();
            }
        }

        private static void Finish(Action<bool> callback, bool success) {
            if (callback != null) callback(success);
        }

        private static T Parse<T>(string json) {
            // Null or empty text gives default(T), which is null for the model classes.
            if (string.IsNullOrEmpty(json)) return default(T);
            try {
                return JsonUtility.FromJson<T>(json);
            } catch (ArgumentException) {
                return default(T);
            }
        }

        private static string Email() {
            // With no account, cache paths use an empty account name, which CacheDatabase turns
            // into "~".
            return _account != null ? _account._email : string.Empty;
        }

        private static string PageQuery(string token) {
            // The leading '&' works because every caller puts pageSize first.
            return string.IsNullOrEmpty(token) ? string.Empty : "&pageToken=" + Escape(token);
        }

        private static string Escape(string value) {
            return Uri.EscapeDataString(value ?? string.Empty);
        }

        private static string JsonString(string value) {
            var text = new StringBuilder("\"");
            foreach (var c in value) {
                if (c == '"' || c == '\\') text.Append('\\').Append(c);
                else if (c < ' ') text.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                else text.Append(c);
            }
            return text.Append('"').ToString();
        }

        private static string Setting(string variable, string fallback) {
            var value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        #endregion

        /// <summary>
        /// Filled by Send and reused across a refresh and its retry. Ok needs no Error, no timeout,
        /// and a status from 200 to 299.
        /// </summary>
        private sealed class Response {
            public long Status;
            public string Text;
            public string Error;
            public bool TimedOut;

            public bool Ok {
                get { return Error == null && !TimedOut && Status >= 200 && Status < 300; }
            }

            public void Clear() {
                Status = 0;
                Text = null;
                Error = null;
                TimedOut = false;
            }
        }

        /// <summary>
        /// Lets Send publish its live request to the list that owns it.
        /// </summary>
        private interface IPending {
            UnityWebRequest Request { get; set; }
        }

        /// <summary>One paged list: the items so far, the next page's token, the request in flight.</summary>
        private sealed class Paged<T> : IPending {
            /// <summary>
            /// Null until a first page or cache arrives; an empty first page gives an empty array.
            /// </summary>
            public T[] Items;
            public string Key;
            public string NextToken;
            public bool Busy;
            /// <summary>
            /// Raised by every Stop; a FetchPage whose captured value differs drops its answer.
            /// </summary>
            public int Generation;
            public Coroutine Routine;
            public UnityWebRequest Request { get; set; }

            /// <summary>
            /// Stops first, so no request in flight writes into the cleared list.
            /// </summary>
            public void Reset(string key) {
                Stop();
                Items = null;
                Key = key;
                NextToken = null;
            }

            /// <summary>Stops the request in flight; a late answer is dropped by its generation.</summary>
            public void Stop() {
                Generation++;
                Busy = false;
                if (Routine != null) {
                    GooglePhotosRunner.Instance.StopCoroutine(Routine);
                    Routine = null;
                }
                if (Request != null) {
                    Request.Abort();
                    Request.Dispose();
                    Request = null;
                }
            }

            public void Append(T[] page) {
                // A null page still turns a null Items into an empty array.
                var all = new List<T>(Items ?? new T[0]);
                if (page != null) all.AddRange(page);
                Items = all.ToArray();
            }

            /// <summary>A cached list; false when there is none.</summary>
            public bool Restore(T[] cached) {
                Items = cached;
                NextToken = null;
                return cached != null;
            }
        }
    }
}
