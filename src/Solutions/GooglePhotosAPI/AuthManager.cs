/*
 * Runs one desktop sign-in at a time. Authenticate makes a PKCE verifier and challenge and a
 * random state, then binds a loopback HttpListener on a free port. It registers that address with
 * GooglePhotos as the redirect URI and starts SignIn on GooglePhotosRunner. SignIn waits up to
 * SignInSeconds for the redirect, checks it, answers it with a short HTML page, and frees the
 * listener. A valid code goes to GooglePhotos with its verifier set first; otherwise
 * OnErrorRequest or OnTimeOut fires. A non-null _listener means a sign-in is waiting.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace Solutions.GooglePhotosAPI {
    /// <summary>
    /// Desktop sign-in (OAuth for installed apps): a PKCE authorization request whose answer comes
    /// back to a loopback listener on 127.0.0.1; the code then goes through GooglePhotos.SetCode.
    /// There is no browser here, so the client opens the sign-in page itself: the sign-in server
    /// that GooglePhotos.OAuthUrl names redirects straight back with the code.
    /// </summary>
    public static class AuthManager {
        /// <summary>How long the user has to finish signing in.</summary>
        private const double SignInSeconds = 300;

        private static HttpListener _listener;

        public static void Authenticate(string clientId) {
            if (_listener != null) return; // a sign-in is already waiting

            var verifier = Utils.RandomDataBase64Url(32);
            // Only the SHA-256 hash of the verifier goes into the URL, as S256 declares; the
            // verifier itself stays here until the token exchange.
            var challenge = Utils.Base64UrlencodeNoPadding(Utils.Sha256(verifier));
            // SignIn rejects any redirect whose state differs from this one.
            var state = Utils.RandomDataBase64Url(16);

            _listener = Listen(out var redirectUri);
            var url = GooglePhotos.AuthorizationEndpoint
                + "?response_type=code&scope=" + Uri.EscapeDataString(GooglePhotos.OAuthScope)
                + "&redirect_uri=" + Uri.EscapeDataString(redirectUri)
                + "&client_id=" + Uri.EscapeDataString(clientId ?? string.Empty)
                + "&state=" + state
                + "&code_challenge=" + challenge + "&code_challenge_method=S256";
            // Must be set before the code is exchanged, because ExchangeCode sends this same
            // redirect_uri.
            GooglePhotos.SetRedirectURI(redirectUri);
            GooglePhotosRunner.Instance.StartCoroutine(SignIn(url, state, verifier));
        }

        /// <summary>
        /// Binding a TcpListener to port 0 lets the OS pick a free port, which is then released for
        /// the HttpListener. Another process may take it in between, so a failing Start is retried;
        /// after six failures (attempt 0 to 5) the exception propagates.
        /// </summary>
        private static HttpListener Listen(out string redirectUri) {
            for (int attempt = 0; ; attempt++) {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                redirectUri = "http://127.0.0.1:" + port + "/";
                var listener = new HttpListener();
                listener.Prefixes.Add(redirectUri);
                try {
                    listener.Start();
                    return listener;
                } catch (HttpListenerException) {
                    listener.Close();
                    if (attempt >= 5) throw;
                }
            }
        }

        private static IEnumerator SignIn(string url, string state, string verifier) {
            var listener = _listener;
            // Listening starts before the page is requested, so the redirect cannot arrive before
            // anything waits for it.
            var answer = listener.GetContextAsync();
            var page = UnityWebRequest.Get(url);
            page.SendWebRequest();
            // The redirect and the page request share this single SignInSeconds budget, measured
            // in real time.
            var clock = Stopwatch.StartNew();
            while (!answer.IsCompleted && clock.Elapsed.TotalSeconds < SignInSeconds) yield return null;

            string code = null;
            if (answer.Status == TaskStatus.RanToCompletion) {
                var context = answer.Result;
                var query = context.Request.QueryString;
                // All three must hold: matching state, a non-empty code, and no error parameter.
                bool ok = query["state"] == state && !string.IsNullOrEmpty(query["code"]) && string.IsNullOrEmpty(query["error"]);
                if (ok) code = query["code"];
                var html = Encoding.UTF8.GetBytes("<html><body>" + (ok ? "Signed in. You can go back to the app." : "Sign-in failed.") + "</body></html>");
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.ContentLength64 = html.Length;
                context.Response.OutputStream.Write(html, 0, html.Length);
                context.Response.Close();
            }
            while (!page.isDone && clock.Elapsed.TotalSeconds < SignInSeconds) yield return null;
            page.Dispose();
            listener.Close();
            // Cleared last so that Authenticate can start another sign-in.
            _listener = null;

            if (code == null) {
                // If the redirect arrived without a usable code, this is an error; if it never
                // arrived within the limit, this is a timeout.
                if (answer.IsCompleted) {
                    if (GooglePhotos.OnErrorRequest != null) GooglePhotos.OnErrorRequest();
                } else {
                    if (GooglePhotos.OnTimeOut != null) GooglePhotos.OnTimeOut();
                }
                yield break;
            }
            // The verifier must be set first, because SetCode reads it and clears it.
            GooglePhotos.SetCodeVerifier(verifier);
            GooglePhotos.SetCode(code);
        }
    }
}
