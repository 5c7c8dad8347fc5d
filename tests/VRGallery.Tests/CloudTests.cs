/*
 * Exercises Google Photos sign-in, account switching and removal, and album and media lists
 * through the running app. Each test starts App, sends host commands such as click, drag, wait and
 * show, and checks the printed screen text. A local GoogleServer per media folder answers the
 * client, and SignIn stores accounts before the app starts so the Cloud tab opens on one. The
 * server replies in real time while the host advances in frames, so Shows polls until the expected
 * text appears. Statics changed here are saved when the instance is made and restored in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using com.quavilor.vrgallery.mediaprovider;
using GoogleStandIn;
using Solutions.ContentManaging.Interfaces;
using Solutions.GooglePhotosAPI;
using Solutions.Platforms;
using UnityEngine;
using Xunit;
using Client = Solutions.GooglePhotosAPI.GooglePhotos;
using File = System.IO.File;

namespace GalleryTests
{
    /// <summary>
    /// Google Photos sign-in, accounts, albums and media (J4, J16–J18) through the host, against the
    /// Google stand-in server (stubs/GoogleServer) that each test starts on 127.0.0.1.
    /// </summary>
    public class CloudTests : IDisposable
    {
        /// <summary>
        /// Host commands and scene paths. Cloud and Accounts are whole click commands; the others
        /// are path prefixes used both in clicks and in checks of the show output.
        /// </summary>
        private const string Cloud = "click Container/HomeController/HomeView/Tabs/Cloud";
        private const string Popup = "Container/AccountListController/View/";
        private const string Accounts = "click Container/CloudHeaderController/View/AccountButton";
        private const string Side = "Container/SideListController/View/Scroll View/Viewport/Content/";
        private const string Grid = "Container/MainListController/View/Scroll View/Viewport/Content/";
        private readonly string _root = Path.Combine(Path.GetTempPath(), "cloud-jobs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read when the instance is made, before the constructor changes them, so Dispose can put
        /// them back for later tests.
        /// </summary>
        private readonly string _persistent = Application.persistentDataPath, _api = Client.ApiUrl, _oauth = Client.OAuthUrl;
        private readonly List<GoogleServer> _servers = new List<GoogleServer>();
        /// <summary>
        /// Count of NoMoreItems calls; only the paging test hooks it.
        /// </summary>
        private int _noMore;

        public CloudTests()
        {
            // The tests drive the Android platform's sign-in: its redirect URI and the code it
            // reads at launch.
            Application.platform = RuntimePlatform.Android;
            Application.persistentDataPath = Path.Combine(_root, "persistent");
            Client.SetCredentials(null);
        }

        public void Dispose()
        {
            // Coroutines stop before the servers are disposed, so no request is left waiting on a
            // closed server; then each shared static a test may set goes back to its saved or
            // fixed value.
            Client.StopCoroutines();
            Client.SetCredentials(null);
            (Client.ApiUrl, Client.OAuthUrl, Client.MediaPageSize, Client.NoMoreItems) = (_api, _oauth, 100, null);
            PlatformService.HasCloudData = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.persistentDataPath = _persistent;
            foreach (var server in _servers) server.Dispose();
            if (Directory.Exists(_root)) Directory.Delete(_root, true);
        }

        /// <summary>
        /// With no stored account, the Cloud tab shows the message to finish signing in on the
        /// phone. The pending redirect URI is cleared before Add account is clicked, so the later
        /// check proves the click set it; back then returns to Home without the message.
        /// </summary>
        [Fact]
        public void J16_TheCloudTabWithoutAnAccountAsksToFinishSigningInOnThePhone()
        {
            using var app = new App();
            var prompt = app.Run("wait 3", Cloud, "wait 1", "show");
            MediaController.PendingSignInRedirectUri = null;
            app.Run("click " + Popup + "AddAccountButton", "wait 1");
            var home = app.Run("back", "show");

            Assert.StartsWith("state: CloudGrid", prompt);
            Assert.Contains("NewAccountScreenController/MessageText \"Take off your headset and finish signing in on your phone, then come back to VR Gallery.\"", prompt);
            Assert.Contains(Popup + "AddAccountButton/Text \"Add account\"", prompt);
            Assert.Equal(AndroidPlatform.GooglePhotosRedirectUri, MediaController.PendingSignInRedirectUri);
            Assert.StartsWith("state: Home", home);
            Assert.DoesNotContain("NewAccountScreenController", home);
        }

        /// <summary>
        /// An empty code stands for a refused permission: that run opens the Cloud tab with an
        /// error toast and the phone message. A second run, launched with a real code, signs in and
        /// opens the tab on that account with its albums in the side list.
        /// </summary>
        [Fact]
        public void J04_ASignInFinishedOnThePhoneOpensTheCloudTabOnItsAccount()
        {
            Serve(Folder("ann", "Trip/a.png", "Zoo/b.png"), "ann@example.org\nAnn");
            LaunchedWithCode("");
            string denied;
            using (var app = new App()) denied = app.Run("wait 3", "show");
            LaunchedWithCode("code-from-phone");
            using var again = new App();
            var shown = Shows(again, "AccountEmail \"ann@example.org\"");

            Assert.StartsWith("state: CloudGrid", denied);
            Assert.Contains("ToastController/View/Text \"Something went wrong. Try again, or sign in to your account again.\"", denied);
            Assert.Contains("NewAccountScreenController/MessageText \"Take off your headset", denied);
            Assert.StartsWith("state: CloudGrid", shown);
            Assert.Contains("CloudHeaderController/View/AccountEmail \"ann@example.org\"", shown);
            Assert.Contains(Side + "Item1/TitleText \"Trip\"", shown);
            Assert.Contains(Side + "Item2/TitleText \"Zoo\"", shown);
            Assert.Equal("ann@example.org", PlayerPrefs.GetString("LastGoogleCloudAccount"));
        }

        /// <summary>
        /// Two accounts are signed in and the second is current, so in the popup its row (Item1) is
        /// disabled and the other account is Item0. The removal is confirmed with the dialog's
        /// Button1, labelled Remove, and the remaining account's albums stay shown.
        /// </summary>
        [Fact]
        public void J17_TheAccountPopupSwitchesToAnotherAccountAndRemovesOne()
        {
            var ann = Serve(Folder("ann", "Trip/a.png"), "ann@example.org\nAnn");
            SignIn();
            var bob = Serve(Folder("bob", "Dogs/b.png"), "bob@example.org\nBob");
            SignIn();
            using var app = new App();
            app.Run("wait 3", Cloud);
            Shows(app, "AccountEmail \"bob@example.org\"");
            var popup = app.Run(Accounts, "wait 1", "show");
            // The stand-in serves one account a server: Ann's photos come from hers.
            (Client.ApiUrl, Client.OAuthUrl) = (ann.Url, ann.Url);
            // Item0 is the other account; Accept switches to it.
            app.Run("click " + Popup + "AccountScreen/Scroll View/Viewport/Content/Item0", "click " + Popup + "AccountScreen/AcceptButton");
            var switched = Shows(app, Side + "Item1/TitleText \"Trip\"");
            var dialog = app.Run(Accounts, "wait 1", "click " + Popup + "AccountScreen/Scroll View/Viewport/Content/Item1",
                "click " + Popup + "AccountScreen/RemoveAccountButton", "wait 1", "show");
            app.Run("click Container/DialogController/View/Buttons/Button1");
            var removed = Shows(app, Side + "Item1/TitleText \"Trip\"");

            Assert.StartsWith("state: AccountScreen", popup);
            Assert.Contains(Popup + "AccountScreen/Scroll View/Viewport/Content/Item0/EmailText \"ann@example.org\"", popup);
            Assert.Contains(Popup + "AccountScreen/Scroll View/Viewport/Content/Item1 (button, disabled)", popup);
            Assert.Contains("CloudHeaderController/View/AccountEmail \"ann@example.org\"", switched);
            Assert.Contains(Side + "Item1/TitleText \"Trip\"", switched);
            Assert.Equal("ann@example.org", PlayerPrefs.GetString("LastGoogleCloudAccount"));
            Assert.StartsWith("state: Dialog", dialog);
            Assert.Contains("DialogController/View/EmailText \"bob@example.org\"", dialog);
            Assert.Contains("DialogController/View/Buttons/Button1/Text \"Remove\"", dialog);
            Assert.StartsWith("state: CloudGrid", removed);
            Assert.DoesNotContain("DialogController", removed);
            Assert.Contains(Side + "Item1/TitleText \"Trip\"", removed);
            Assert.Equal(new[] { "ann@example.org" }, AccountManager.GetAll().Select(a => a.GetEmail()));
        }

        /// <summary>
        /// Page size 2 over five album pictures means three album searches (2, 2 and 1). Each
        /// picture is square with its digit as its size, so " 5x5]" appears only once the last page
        /// is shown, and each size from 1x1 to 5x5 is counted. A file added afterwards must appear
        /// after Reload and open in the viewer.
        /// </summary>
        [Fact]
        public void J18_AnAlbumListsItsPagedMediaAReloadFindsNewAlbumsAndAPictureOpensInTheViewer()
        {
            var folder = Folder("ann", "Trip/1.png", "Trip/2.png", "Trip/3.png", "Trip/4.png", "Trip/5.png", "Zoo/z.png");
            var server = Serve(folder, "ann@example.org\nAnn");
            SignIn();
            Client.MediaPageSize = 2;
            using var app = new App();
            app.Run("wait 3", Cloud);
            Shows(app, Side + "Item1/TitleText \"Trip\"");
            app.Run("click " + Side + "Item1");
            var trip = Shows(app, " 5x5]");
            // No write time is set, so this file carries the current time, later than every time
            // Folder set.
            Png(Path.Combine(folder, "Beach", "sea.png"), 6, 4);
            app.Run("click Container/CloudHeaderController/View/ReloadButton");
            var reloaded = Shows(app, " 6x4]");
            app.Run("click " + Grid + "Item0");
            var viewer = Shows(app, "Image1/Image [image 6x4]");

            Assert.StartsWith("state: CloudGrid", trip);
            Assert.Equal(5, Enumerable.Range(1, 5).Count(i => trip.Contains(i + "x" + i + "]")));
            Assert.Equal(3, server.Requests.Count(r => r.StartsWith("POST /v1/mediaItems:search", StringComparison.Ordinal) && r.Contains("albumId")));
            Assert.Contains(Side + "Item1/TitleText \"Beach\"", reloaded);
            Assert.Contains(Grid + "Item0/Container/Image [image 621x389: ", reloaded);
            Assert.Contains(" 6x4]", reloaded);
            Assert.Contains("ViewerController/View/Canvas/Viewer2D/Image1/Image [image 6x4]", viewer);
            Assert.Contains("MenuController/View/FileName \"sea.png\"", viewer);
        }

        /// <summary>
        /// With no stored account, putting the side-list provider straight into the account list
        /// controller must give zero items after half a second.
        /// </summary>
        [Fact]
        public void TheAccountListOpensEmptyWhenNoAccountIsStored()
        {
            using var app = new App();
            var list = UnityEngine.Object.FindObjectOfType<AccountListController>();
            list.SetContentList(Platforms.Generic.ProviderFactory.Get(Solutions.ContentManaging.ProviderType.GooglePhotosSideList), new Vector2(1, 4));
            app.Run("wait 0.5");

            Assert.Equal(0, list.GetContentSize());
        }

        /// <summary>
        /// Seven accounts, the last one signed in being current. Choosing row 3 and then dragging
        /// the list away and back makes its rows reload; Accept must still take the chosen account,
        /// not the stored current one that the list keeps showing.
        /// </summary>
        [Fact]
        public void AnAccountChosenInTheListStaysChosenWhenScrollingLoadsTheStoredOne()
        {
            foreach (var name in Enumerable.Range(0, 7).Select(i => "u" + i))
            {
                Serve(Folder(name, "Trip/a.png"), name + "@example.org\n" + name);
                SignIn();
            }
            using var app = new App();
            app.Run("wait 3", Cloud);
            Shows(app, "AccountEmail \"u6@example.org\"");
            var rows = Popup + "AccountScreen/Scroll View";
            var chosen = app.Run(Accounts, "wait 1", "click " + rows + "/Viewport/Content/Item3", "drag " + rows + " 0 -300", "wait 1", "drag " + rows + " 0 300", "wait 1", "show");
            app.Run("click " + Popup + "AccountScreen/AcceptButton", "wait 1");

            Assert.Contains("EmailText \"u6@example.org\"", chosen);
            Assert.Equal("u3@example.org", PlayerPrefs.GetString("LastGoogleCloudAccount"));
        }

        /// <summary>
        /// After the server stops, a reload shows the connection warning. Offline, the album opened
        /// earlier (Item1) opens from what was fetched without a warning, while the album never
        /// opened (Item2) shows the network message.
        /// </summary>
        [Fact]
        public void AStoppedServerShowsTheConnectionWarningAndOfflineTheFetchedListsStillOpen()
        {
            var server = Serve(Folder("ann", "Trip/a.png", "Zoo/b.png"), "ann@example.org\nAnn");
            SignIn();
            using var app = new App();
            app.Run("wait 3", Cloud);
            Shows(app, Side + "Item2/TitleText \"Zoo\"");
            app.Run("click " + Side + "Item1");
            Shows(app, Grid + "Item0/Container/Image");
            server.Dispose();
            app.Run("click Container/CloudHeaderController/View/ReloadButton");
            var stopped = Shows(app, "Error Connection");
            // Back leaves the warning screen, and network off makes the app see no reachability
            // before the tab is opened again.
            app.Run("back", "network off", Cloud, "wait 1", "click " + Side + "Item1");
            var offline = Shows(app, Grid + "Item0/");
            var notFetched = app.Run("click " + Side + "Item2", "wait 2", "show");

            Assert.Contains("MainListController/View/GridWarning/WarningLabel \"Error Connection\"", stopped);
            Assert.Contains(Side + "Item2/TitleText \"Zoo\"", offline);
            Assert.Contains(Grid + "Item0/", offline);
            Assert.DoesNotContain("GridWarning", offline);
            Assert.Contains("MainListController/View/GridWarning/WarningLabel \"Couldn't connect to the network. Try again later.\"", notFetched);
        }

        /// <summary>
        /// Cancel in the popup and Button0 in the remove dialog both return to the grid with the
        /// popup closed, the same account, the same side-list lines and still one stored account.
        /// </summary>
        [Fact]
        public void CancelInTheAccountPopupOrItsDialogKeepsTheAccountAndItsGrid()
        {
            Serve(Folder("ann", "Trip/a.png"), "ann@example.org\nAnn");
            SignIn();
            using var app = new App();
            app.Run("wait 3", Cloud);
            var grid = Shows(app, "AccountEmail \"ann@example.org\"");
            var cancelled = app.Run(Accounts, "wait 1", "click " + Popup + "AccountScreen/CancelButton", "wait 1", "show");
            var kept = app.Run(Accounts, "wait 1", "click " + Popup + "AccountScreen/RemoveAccountButton", "wait 1",
                "click Container/DialogController/View/Buttons/Button0", "wait 1", "show");

            foreach (var shown in new[] { cancelled, kept })
            {
                Assert.StartsWith("state: CloudGrid", shown);
                Assert.DoesNotContain(Popup, shown);
                Assert.Contains("CloudHeaderController/View/AccountEmail \"ann@example.org\"", shown);
                Assert.Equal(Lines(grid, Side), Lines(shown, Side));
            }
            Assert.Single(AccountManager.GetAll());
        }

        /// <summary>
        /// A second RequestMoreMetadata sent while the first page is on its way waits for it. Three
        /// files at page size 2 give only one size change, and the extra Wait lets any late
        /// callback arrive before the counts are checked.
        /// </summary>
        [Fact]
        public void ANextPageAskedWhileTheFirstIsOnItsWayWaitsForItAndPastTheEndOnlyTellsNoMoreItems()
        {
            Serve(Folder("ann", "Trip/a.png", "Trip/b.png", "Trip/c.png"), "ann@example.org\nAnn");
            SignIn();
            Client.MediaPageSize = 2;
            Client.NoMoreItems = () => _noMore++;
            var provider = new GooglePhotosMainListProvider();
            var service = new Service();

            provider.RequestAllMetadata(service);
            provider.RequestMoreMetadata();
            Until(() => service.Loaded == 1);
            provider.RequestMoreMetadata();
            Until(() => service.SizeChanged == 1);
            provider.RequestMoreMetadata();
            Until(() => _noMore == 1);
            Wait(0.2f);

            Assert.Equal(3, provider.GetContentList().GetSize());
            Assert.Equal(1, service.SizeChanged);
        }

        // ---- helpers ----

        private sealed class Service : IProviderService
        {
            public int Loaded, SizeChanged;
            public void OnMetadataLoaded() { Loaded++; }
            public void OnAdditionalMetadataLoaded(int index) { }
            public void OnIndexFound(int index) { }
            public void OnSizeChanged() { SizeChanged++; }
        }

        /// <summary>
        /// Writes the account before starting the server and points both client URLs at it, so the
        /// newest server is the one the client and SignIn use.
        /// </summary>
        private GoogleServer Serve(string folder, string account)
        {
            File.WriteAllText(Path.Combine(folder, "account.txt"), account);
            var server = new GoogleServer(folder);
            _servers.Add(server);
            (Client.ApiUrl, Client.OAuthUrl) = (server.Url, server.Url);
            return server;
        }

        /// <summary>A sign-in finished on the phone for the account of the server the client names.</summary>
        private static void SignIn()
        {
            // Uses the app's own Android redirect URI and a fresh code each call, waits until the
            // account is added, then clears the handler.
            Solutions.GooglePhotosAPI.Model.Account added = null;
            AccountManager.NewAccountAdded = account => added = account;
            Client.SetRedirectURI(AndroidPlatform.GooglePhotosRedirectUri);
            Client.SetCode("code-" + Guid.NewGuid().ToString("N"));
            Until(() => added != null);
            AccountManager.NewAccountAdded = null;
        }

        /// <summary>
        /// The app launched again by the phone's sign-in with this code ("" = permission denied): the
        /// platform reads the code at launch, and this process keeps one platform.
        /// </summary>
        private static void LaunchedWithCode(string code)
        {
            // A null code skips setup, while the empty string still runs it, which is how a
            // refused sign-in reaches the app. Reflection reaches the platform instance and its
            // non-public setup method, since this process keeps the one platform created earlier.
            MediaController.GoogleCode = code;
            var platform = typeof(PlatformService).GetField("Current", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (MediaController.GoogleCode != null) typeof(AndroidPlatform).GetMethod("SetupGooglePhotos", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(platform, null);
        }

        /// <summary>Lets the app run until it shows the text (the server answers in real time, not in the host's frames).</summary>
        private static string Shows(App app, string text)
        {
            // Advances the host 0.25 seconds and prints the screen, sleeping 20 ms between tries.
            // After 15 seconds it returns the last output without failing, so the caller's
            // assertion shows what was on screen.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            string shown;
            while (!(shown = app.Run("wait 0.25", "show")).Contains(text) && clock.Elapsed < TimeSpan.FromSeconds(15)) Thread.Sleep(20);
            return shown;
        }

        /// <summary>
        /// Keeps only the lines of a show output that start with the prefix, so two screens can be
        /// compared on one part.
        /// </summary>
        private static string[] Lines(string shown, string prefix) => shown.Split('\n').Where(l => l.StartsWith(prefix, StringComparison.Ordinal)).ToArray();

        /// <summary>
        /// Fails after 15 seconds of wall-clock time; each try advances the engine 0.02 seconds
        /// through Wait.
        /// </summary>
        private static void Until(Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(15), "timed out waiting");
                Wait(0.02f);
            }
        }

        /// <summary>
        /// Advances the engine by the given game time, then sleeps 2 ms of real time so the
        /// server's threads can make progress.
        /// </summary>
        private static void Wait(float seconds)
        {
            EngineLoop.Step(seconds);
            Thread.Sleep(2);
        }

        /// <summary>A media folder (one subfolder an album) of PNGs whose size is the digit in their name, or 1.</summary>
        private string Folder(string name, params string[] files)
        {
            var folder = Path.Combine(_root, name);
            var time = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            foreach (var file in files)
            {
                // The character just before a four-character extension: "Trip/3.png" gives 3, so a
                // 3x3 picture, while "a.png" has a letter there and gives 1.
                int size = char.IsDigit(file[file.Length - 5]) ? file[file.Length - 5] - '0' : 1;
                Png(Path.Combine(folder, file), size, size);
                // Files are a minute apart from a fixed UTC start, in argument order.
                File.SetLastWriteTimeUtc(Path.Combine(folder, file), time = time.AddMinutes(1));
            }
            return folder;
        }

        private static void Png(string path, int width, int height)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var raw = new MemoryStream();
            // The raw pixel data has one leading byte per row plus three bytes per pixel, all
            // zero: a 6x4 picture needs (6*3+1)*4 = 76 bytes before zlib compression. raw is left
            // open so it can be read after disposing the zlib stream flushes it.
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true)) z.Write(new byte[(width * 3 + 1) * height]);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(path, png.ToArray());
        }

        /// <summary>
        /// Writes one chunk: the data length (not counting the type), then the type and data, then
        /// a CRC over type and data.
        /// </summary>
        private static void Chunk(Stream png, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(BigEndian(data.Length));
            png.Write(body);
            // The CRC register starts with all bits set and is inverted at the end, as CRC-32
            // requires.
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                // Bitwise CRC-32: the mask built from the low bit is all ones when that bit is 1
                // and zero otherwise, so the polynomial is XORed in only then.
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            png.Write(BigEndian((int)~crc));
        }

        /// <summary>
        /// Four bytes, most significant first: 76 gives 0, 0, 0, 76.
        /// </summary>
        private static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
    }
}
