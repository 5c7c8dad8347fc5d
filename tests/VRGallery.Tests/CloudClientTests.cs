/*
 * Drives the Google Photos client directly, without the app's screens, against a local
 * GoogleServer that serves a temporary media folder. Each test writes a folder of tiny image
 * files, serves it, signs in by handing the client an authorization code, then calls a list
 * provider and waits for its callbacks. Waiting means stepping the engine loop until a counter
 * reaches the expected value, either in the Service recorder or in one of the client's static
 * callbacks. The client and its settings are static, so the constructor resets them and Dispose
 * stops its coroutines before the servers go down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GoogleStandIn;
using Platforms.Generic;
using Solutions.ContentManaging.Interfaces;
using Solutions.GooglePhotosAPI;
using Solutions.GooglePhotosAPI.Model;
using UnityEngine;
using Xunit;
using Client = Solutions.GooglePhotosAPI.GooglePhotos;
using ContentFile = Solutions.ContentManaging.Models.File;
using File = System.IO.File;

/// <summary>
/// The cloud client (GooglePhotos, AccountManager, CacheDatabase, AuthManager) driven through its
/// first-commit callers, against the Google stand-in server (stubs/GoogleServer) on 127.0.0.1.
/// </summary>
public class CloudClientTests : IDisposable
{
    /// <summary>
    /// Unique per test instance, so the persisted preferences, cache files and media folders of one
    /// test never reach another; Dispose deletes it.
    /// </summary>
    private readonly string _root = Path.Combine(Path.GetTempPath(), "cloud-tests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Every server a test started, including ones the test already disposed itself; all are
    /// disposed again at the end.
    /// </summary>
    private readonly List<GoogleServer> _servers = new List<GoogleServer>();
    /// <summary>
    /// Counts of the client's static timeout, error and end-of-list callbacks, hooked in the
    /// constructor; tests wait on them with Until.
    /// </summary>
    private int _timeOuts, _errors, _noMore;

    public CloudClientTests()
    {
        // Stored accounts are read from files under persistentDataPath, so pointing it into the
        // fresh root starts each test with no stored account.
        Application.persistentDataPath = Path.Combine(_root, "persistent");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The last-used account email is kept in PlayerPrefs, and several tests read it back.
        PlayerPrefs.DeleteAll();
        Client.SetCredentials(null);
        Client.RequestTimeOut = 30f;
        Client.AlbumPageSize = 50;
        Client.MediaPageSize = 100;
        Client.OnTimeOut = () => _timeOuts++;
        Client.OnErrorRequest = () => _errors++;
        Client.NoMoreItems = () => _noMore++;
        // A handler left by another test would otherwise keep receiving the accounts this test
        // adds.
        AccountManager.NewAccountAdded = null;
    }

    public void Dispose()
    {
        // The client's coroutines stop first, so a pending request does not run into a disposed
        // server or a deleted folder; a failed delete of the root (IOException) is ignored.
        Client.StopCoroutines();
        Client.SetCredentials(null);
        foreach (var server in _servers) server.Dispose();
        try { Directory.Delete(_root, true); } catch (IOException) { }
    }

    /// <summary>
    /// Three albums with AlbumPageSize 2: the first page yields the provider's extra "All pictures"
    /// entry plus two albums, and the second page adds the third. A third request only calls
    /// NoMoreItems, as the count of exactly two album requests shows.
    /// </summary>
    [Fact]
    public void AlbumListPagesThroughEveryAlbumOnce()
    {
        var server = Serve(Folder("photos", ("Beach/a.png", 10, 20), ("City/b.png", 10, 20), ("Zoo/c.png", 10, 20)));
        SignIn(server);
        Client.AlbumPageSize = 2;
        var provider = new GooglePhotosAlbumListProvider();
        var service = new Service();

        provider.RequestAllMetadata(service);
        Until(() => service.Loaded == 1);
        Assert.Equal(new[] { "All pictures", "Beach", "City" }, Names(provider));

        provider.RequestMoreMetadata();
        Until(() => service.SizeChanged == 1);
        Assert.Equal(new[] { "All pictures", "Beach", "City", "Zoo" }, Names(provider));

        provider.RequestMoreMetadata();
        Until(() => _noMore == 1);
        Assert.Equal(4, Names(provider).Length);
        Assert.Equal(2, server.Requests.Count(r => r.StartsWith("GET /v1/albums", StringComparison.Ordinal)));
    }

    [Fact]
    public void AlbumMediaPagesKeepOrderAndSizes()
    {
        // Five pictures in one album at page size 2 arrive as pages of 2, 2 and 1, so
        // OnMetadataLoaded fires once and OnSizeChanged twice; the root-level file is in no album
        // and must not show up.
        var server = Serve(Folder("photos", ("Trip/1.png", 640, 480), ("Trip/2.jpg", 300, 200), ("Trip/3.png", 50, 60),
            ("Trip/4.jpg", 7, 9), ("Trip/5.png", 1, 2), ("other.png", 5, 5)));
        SignIn(server);
        Client.MediaPageSize = 2;
        var album = LoadAlbums().Single(a => a.DisplayName == "Trip");
        var provider = new GooglePhotosMainListProvider(album);
        var service = new Service();

        provider.RequestAllMetadata(service);
        Until(() => service.Loaded == 1);
        provider.RequestMoreMetadata();
        Until(() => service.SizeChanged == 1);
        provider.RequestMoreMetadata();
        Until(() => service.SizeChanged == 2);

        var files = Files(provider);
        Assert.Equal(new[] { "1.png", "2.jpg", "3.png", "4.jpg", "5.png" }, files.Select(f => f.DisplayName).ToArray());
        // The widths are the ones Folder wrote into each file's header, so they show that each
        // file's own size came through, in order.
        Assert.Equal(new[] { 640, 300, 50, 7, 1 }, files.Select(f => ((Solutions.ContentManaging.Models.TexturedFile)f).Width).ToArray());
        Assert.Equal(5, files.Select(f => f.CloudId).Distinct().Count());
        provider.RequestMoreMetadata();
        Until(() => _noMore == 1);
        Assert.Equal(5, Files(provider).Length);
    }

    /// <summary>
    /// account.txt gives the server its account: the email on the first line and the display name
    /// on the second. Setting the code starts the exchange, and the account arrives through
    /// NewAccountAdded.
    /// </summary>
    [Fact]
    public void SignInCodeGivesTheFoldersAccount()
    {
        var server = Serve(Folder("photos", ("a.png", 1, 1)), "ann@example.org\nAnn Example");
        Account added = null;
        AccountManager.NewAccountAdded = account => added = account;
        Client.SetRedirectURI("app:/oauth2redirect");
        Client.SetCode("code-from-phone");
        Until(() => added != null);

        Assert.Equal("ann@example.org", added.GetEmail());
        Assert.Equal("Ann Example", added.GetName());
        Assert.True(Client.Authenticated);
        Assert.Equal("ann@example.org", PlayerPrefs.GetString("LastGoogleCloudAccount"));
        Assert.Equal(new[] { "ann@example.org/Ann Example" }, AccountNames(new GoogleAccountListProvider(false)));
    }

    /// <summary>
    /// PlayerPrefs.DeleteAll drops the stored account, so an empty GetAll afterwards shows that the
    /// repeated code added none; the server refuses a code already exchanged, and the client
    /// reports this once through OnErrorRequest.
    /// </summary>
    [Fact]
    public void UsedCodeIsRefusedAndAddsNoAccount()
    {
        var server = Serve(Folder("photos", ("a.png", 1, 1)));
        SignIn(server, "same-code");
        PlayerPrefs.DeleteAll();
        Client.SetCode("same-code");
        Until(() => _errors == 1);
        Assert.Empty(AccountManager.GetAll());
    }

    /// <summary>
    /// Waiting also ends on an error, so a failed exchange reaches the assertions at once instead
    /// of running to the 15-second limit; the token request body must carry a code_verifier.
    /// </summary>
    [Fact]
    public void DesktopSignInExchangesCodeWithPkce()
    {
        var server = Serve(Folder("photos", ("a.png", 1, 1)));
        Account added = null;
        AccountManager.NewAccountAdded = account => added = account;
        AuthManager.Authenticate(PrivateVars.googleClientId);
        Until(() => added != null || _errors > 0);

        Assert.NotNull(added);
        Assert.Equal(server.AccountEmail, added.GetEmail());
        Assert.Contains(server.Requests, r => r.StartsWith("POST /token", StringComparison.Ordinal) && r.Contains("code_verifier="));
    }

    [Fact]
    public void StoredAccountSurvivesRestartAndRefreshesItsToken()
    {
        var folder = Folder("photos", ("Trip/a.png", 1, 1));
        var first = Serve(folder);
        SignIn(first);
        // With the first server gone, only a refresh on the second server can yield a working
        // access token.
        first.Dispose();

        // A new run: preferences read back from their file, a new server (its old access tokens unknown).
        var persistent = Application.persistentDataPath;
        // With the path pointed at an empty folder no account is found, which shows that accounts
        // come from files under that path rather than from memory.
        Application.persistentDataPath = Path.Combine(_root, "elsewhere");
        Assert.Empty(AccountManager.GetAll());
        Application.persistentDataPath = persistent;
        var second = Serve(folder);
        // Clearing first makes the client start from the stored account alone.
        Client.SetCredentials(null);
        Client.SetCredentials(AccountManager.GetByEmail(PlayerPrefs.GetString("LastGoogleCloudAccount")));

        Assert.Equal(new[] { "All pictures", "Trip" }, Names(LoadAlbums()));
        Assert.Contains(second.Requests, r => r.Contains("grant_type=refresh_token"));
        Assert.Equal(0, _errors);
    }

    /// <summary>
    /// Remove returns how many accounts are left. Removing the current account gives 1, makes the
    /// other account the last-used one and leaves the client signed out; removing the last gives 0
    /// and empties the last-used email.
    /// </summary>
    [Fact]
    public void RemovingTheCurrentAccountFallsBackToTheOtherOne()
    {
        var ann = Serve(Folder("ann", ("a.png", 1, 1)), "ann@example.org\nAnn");
        SignIn(ann);
        var bob = Serve(Folder("bob", ("b.png", 1, 1)), "bob@example.org\nBob");
        SignIn(bob);
        Assert.Equal("bob@example.org", PlayerPrefs.GetString("LastGoogleCloudAccount"));

        Assert.Equal(1, AccountManager.Remove("bob@example.org"));
        Assert.Equal("ann@example.org", PlayerPrefs.GetString("LastGoogleCloudAccount"));
        Assert.Equal(new[] { "Add New Account", "ann@example.org" }, AccountNames(new GoogleSideListProvider(false)));
        Assert.False(Client.Authenticated);
        Assert.Equal(0, AccountManager.Remove("ann@example.org"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("LastGoogleCloudAccount"));
    }

    /// <summary>
    /// The server answers after 5 seconds but the client gives up after 0.5, calling OnTimeOut once
    /// rather than OnErrorRequest; the list still finishes loading, holding only its "All pictures"
    /// entry.
    /// </summary>
    [Fact]
    public void SlowServerCallsOnTimeOut()
    {
        var server = Serve(Folder("photos", ("Trip/a.png", 1, 1)));
        SignIn(server);
        server.Delay = TimeSpan.FromSeconds(5);
        Client.RequestTimeOut = 0.5f;
        var provider = new GooglePhotosAlbumListProvider();
        var service = new Service();

        provider.RequestAllMetadata(service);
        Until(() => service.Loaded == 1);
        Assert.Equal(1, _timeOuts);
        Assert.Equal(0, _errors);
        Assert.Equal(new[] { "All pictures" }, Names(provider));
    }

    /// <summary>
    /// FailNext makes the server fail one request; the provider still reports loaded, so a caller
    /// waiting for it does not hang.
    /// </summary>
    [Fact]
    public void FailingServerCallsOnErrorRequest()
    {
        var server = Serve(Folder("photos", ("Trip/a.png", 1, 1)));
        SignIn(server);
        server.FailNext = 1;
        var provider = new GooglePhotosAlbumListProvider();
        var service = new Service();

        provider.RequestAllMetadata(service);
        Until(() => service.Loaded == 1);
        Assert.Equal(1, _errors);
        Assert.Equal(0, _timeOuts);
    }

    /// <summary>
    /// The same single failure on the video list provider must still end its loading, leaving the
    /// list empty.
    /// </summary>
    [Fact]
    public void AFailedVideoListStillEndsItsLoading()
    {
        var server = Serve(Folder("photos", ("a.png", 1, 1)));
        SignIn(server);
        server.FailNext = 1;
        var provider = new OldGooglePhotosVideoListProvider();
        var service = new Service();

        provider.RequestAllMetadata(service);
        Until(() => service.Loaded == 1);
        Assert.Equal(1, _errors);
        Assert.Equal(0, provider.GetContentList().GetSize());
    }

    /// <summary>
    /// LoadAlbums stores the album list in CacheDatabase under the source name and the account
    /// email. ClearMetadata drops what the client holds, so the second load with no network must
    /// come from the cache, as the unchanged request count proves.
    /// </summary>
    [Fact]
    public void FetchedAlbumsAreShownOffline()
    {
        var server = Serve(Folder("photos", ("Trip/a.png", 1, 1), ("Zoo/b.png", 1, 1)));
        var account = SignIn(server);
        LoadAlbums();
        Client.ClearMetadata();
        Application.internetReachability = NetworkReachability.NotReachable;
        int requests = server.Requests.Count;

        Assert.False(string.IsNullOrEmpty(CacheDatabase.GetMediaListList("GooglePhotos", account.GetEmail())));
        Assert.Equal(new[] { "All pictures", "Trip", "Zoo" }, Names(LoadAlbums()));
        Assert.Equal(requests, server.Requests.Count);
    }

    // ---- helpers ----

    private sealed class Service : IProviderService
    {
        /// <summary>
        /// Counters that tests poll; only the loaded and size-changed callbacks are counted.
        /// </summary>
        public int Loaded, SizeChanged;
        public void OnMetadataLoaded() { Loaded++; }
        public void OnAdditionalMetadataLoaded(int index) { }
        public void OnIndexFound(int index) { }
        public void OnSizeChanged() { SizeChanged++; }
    }

    /// <summary>
    /// account.txt must exist before the server starts. Both the API and OAuth URLs point at the
    /// newest server, so after several Serve calls the client talks to the last one.
    /// </summary>
    private GoogleServer Serve(string folder, string account = null)
    {
        if (account != null) File.WriteAllText(Path.Combine(folder, "account.txt"), account);
        var server = new GoogleServer(folder);
        _servers.Add(server);
        Client.ApiUrl = server.Url;
        Client.OAuthUrl = server.Url;
        return server;
    }

    /// <summary>
    /// Each call uses a fresh code unless one is given, since a code already exchanged is refused.
    /// The handler is cleared afterwards so later additions do not write into this call's local.
    /// </summary>
    private Account SignIn(GoogleServer server, string code = null)
    {
        Account added = null;
        AccountManager.NewAccountAdded = account => added = account;
        Client.SetRedirectURI("app:/oauth2redirect");
        Client.SetCode(code ?? "code-" + Guid.NewGuid().ToString("N"));
        Until(() => added != null);
        AccountManager.NewAccountAdded = null;
        Assert.Equal(server.AccountEmail, added.GetEmail());
        return added;
    }

    /// <summary>
    /// A new provider each time, so the result reflects the client's current state and cache rather
    /// than an earlier list.
    /// </summary>
    private ContentFile[] LoadAlbums()
    {
        var provider = new GooglePhotosAlbumListProvider();
        var service = new Service();
        provider.RequestAllMetadata(service);
        Until(() => service.Loaded == 1);
        return Files(provider);
    }

    /// <summary>The account list providers keep their own GetContentList (not an override).</summary>
    private static string[] AccountNames(GoogleAccountListProvider provider)
    {
        // No Until here: the assertion right after the call requires these providers to report
        // loaded during RequestAllMetadata itself.
        var service = new Service();
        provider.RequestAllMetadata(service);
        Assert.Equal(1, service.Loaded);
        return Names(provider.GetContentList());
    }

    private static string[] AccountNames(GoogleSideListProvider provider)
    {
        var service = new Service();
        provider.RequestAllMetadata(service);
        Assert.Equal(1, service.Loaded);
        return Names(provider.GetContentList());
    }

    /// <summary>
    /// Reads every item by index from 0 to GetSize() - 1 and casts it to the content file model.
    /// </summary>
    private static ContentFile[] Files(IPlatformContentList list) =>
        Enumerable.Range(0, list.GetSize()).Select(i => (ContentFile)list.Get(i)).ToArray();

    private static ContentFile[] Files(BaseProvider provider) => Files(provider.GetContentList());

    private static string[] Names(IPlatformContentList list) => Files(list).Select(f => f.DisplayName).ToArray();

    private static string[] Names(BaseProvider provider) => Files(provider).Select(f => f.DisplayName).ToArray();

    private static string[] Names(IEnumerable<ContentFile> files) => files.Select(f => f.DisplayName).ToArray();

    /// <summary>
    /// Steps the engine loop by 0.02 seconds of game time, sleeping 2 ms between steps so the
    /// server's real-time replies can arrive; fails once 15 seconds of wall-clock time pass.
    /// </summary>
    private static void Until(Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(15), "timed out waiting");
            EngineLoop.Step(0.02f);
            Thread.Sleep(2);
        }
    }

    /// <summary>A media folder; each file gets a PNG or JPEG header of the given size, written
    /// a second apart so their dates (creationTime) differ.</summary>
    private string Folder(string name, params (string path, int width, int height)[] files)
    {
        // Write times start from a fixed UTC time and step one second per file, so files given
        // earlier are older.
        var folder = Path.Combine(_root, name);
        var time = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        foreach (var (path, width, height) in files)
        {
            var full = Path.Combine(folder, path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllBytes(full, path.EndsWith(".png", StringComparison.Ordinal) ? Png(width, height) : Jpeg(width, height));
            File.SetLastWriteTimeUtc(full, time = time.AddSeconds(1));
        }
        // Also created when no file is given, so the server always has a folder to serve.
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// No image data follows: only the signature and the IHDR header with width and height, each
    /// written as 4 big-endian bytes.
    /// </summary>
    private static byte[] Png(int width, int height)
    {
        var bytes = new List<byte> { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' };
        bytes.AddRange(BigEndian(width, 4));
        bytes.AddRange(BigEndian(height, 4));
        bytes.AddRange(new byte[] { 8, 2, 0, 0, 0, 0, 0, 0, 0 });
        return bytes.ToArray();
    }

    /// <summary>
    /// Height is written before width, two big-endian bytes each; the bytes around them are fixed.
    /// </summary>
    private static byte[] Jpeg(int width, int height)
    {
        var bytes = new List<byte> { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8 };
        bytes.AddRange(BigEndian(height, 2));
        bytes.AddRange(BigEndian(width, 2));
        bytes.AddRange(new byte[] { 1, 1, 0x11, 0, 0xFF, 0xD9 });
        return bytes.ToArray();
    }

    /// <summary>
    /// Most significant byte first: 640 with size 4 gives 0, 0, 2, 128, because the byte cast keeps
    /// only the low 8 bits of each shift.
    /// </summary>
    private static IEnumerable<byte> BigEndian(int value, int size) =>
        Enumerable.Range(0, size).Select(i => (byte)(value >> (8 * (size - 1 - i))));
}
