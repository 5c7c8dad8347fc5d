/*
 * Drives the gallery app through text commands against real folders and files made under a
 * per-test temp folder, asserting on the text dumps that "show" prints. USB sticks are mounted
 * from a folder, media servers are subfolders of a network root, and cfg.txt is either fed to
 * Cfg's private reader or given to a separate host process. Static state touched by the tests (the
 * mounted USB root, the network root, Cfg's media list, breadcrumb globals) is put back in Dispose
 * or in finally blocks. The Side and Crumbs helpers pull item paths and breadcrumb labels out of a
 * dump.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using com.quavilor.androidvrframework.utils;
using com.quavilor.vrgallery.mediaprovider.dlna;
using Platforms.Generic;
using Solutions.ContentManaging.Interfaces;
using Solutions.GooglePhotosAPI.Model;
using UnityEngine;
using Xunit;
using File = System.IO.File;
using Object = UnityEngine.Object;

namespace GalleryTests
{
    /// <summary>USB stick, DLNA media servers and the cfg.txt album (J13–J15), on folders made in a temp folder.</summary>
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// Path prefix of the main grid's items; tests append Item0, Item1 and so on.
        /// </summary>
        private const string Grid = "Container/MainListController/View/Scroll View/Viewport/Content/";
        private const string Storage = "click Container/HomeController/HomeView/Tabs/Storage";
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own empty folder.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("storage-").FullName;

        public void Dispose()
        {
            // Runs after every test: the folder is removed recursively, a USB mount is undone only
            // if one is present, and the network root is cleared so the next test starts with "No
            // network connection".
            Directory.Delete(_dir, true);
            if (OtgMountReceiver.MountedRoot != null) OtgMountReceiver.Unmount();
            MediaServerProvider.NetworkRoot = null;
        }

        [Fact]
        public void UsbStickOpensItsFoldersWithABreadcrumb()
        {
            // Trip holds a subfolder and a picture. The grid is expected to list the Trip folder
            // as Item0 at the root, and in Trip to list Day 1 as Item0 and a.jpg as Item1.
            Picture("stick/Trip/Day 1/c.jpg");
            Picture("stick/Trip/a.jpg");
            Picture("stick/top.jpg");
            using var app = new App();
            var shown = app.Run("wait 2", Storage, "show");
            // Side finds the side-list item titled "USB storage"; before a mount it shows the
            // placeholder text.
            shown = app.Run("click " + Side(shown, "USB storage"), "show");
            Assert.Contains("\"No USB storage connected", shown);
            shown = app.Run("usb mount " + _dir + "/stick", "wait 1", "show");
            Assert.Contains("meta_textBottom \"Trip\"", shown);
            Assert.Contains(": top.jpg 64x48]", shown);
            // The first click opens Trip, the second opens Day 1, giving a three-level breadcrumb.
            shown = app.Run("click " + Grid + "Item0", "click " + Grid + "Item0", "wait 1", "show");
            Assert.Equal(new[] { "Root", "Trip", "Day 1" }, Crumbs(shown));
            Assert.Contains(": c.jpg 64x48]", shown);
            shown = app.Run("back", "show");
            Assert.Equal(new[] { "Root", "Trip" }, Crumbs(shown));
            // Opening a picture leaves the grid for the viewer, which shows no breadcrumb.
            shown = app.Run("click " + Grid + "Item1", "wait 1", "show");
            Assert.Contains("state: Viewer", shown);
            Assert.Contains("FileName \"a.jpg\"", shown);
            Assert.Empty(Crumbs(shown));
            // Leaves the viewer, goes up to the root, then unmounts, so the placeholder returns.
            shown = app.Run("back", "back", "usb unmount", "show");
            Assert.Contains("\"No USB storage connected", shown);
            Assert.Contains("state: Home", app.Run("back", "show"));
        }

        [Fact]
        public void MediaServersOpenTheirFolders()
        {
            // Each folder directly under net is one media server, here "Home NAS" with a Movies
            // subfolder and one picture.
            Picture("net/Home NAS/Movies/m.jpg");
            Picture("net/Home NAS/p.jpg");
            using var app = new App();
            var shown = app.Run("wait 2", Storage, "show");
            shown = app.Run("click " + Side(shown, "Network storage"), "wait 1", "show");
            Assert.Contains("\"No network connection", shown);
            // The root is set only after the placeholder has shown. Clicking the first
            // GridSubActionButton in the dump then makes the server appear.
            MediaServerProvider.NetworkRoot = Path.Combine(_dir, "net");
            shown = app.Run("click " + Regex.Match(shown, @"^(.*/GridSubActionButton) \(button", RegexOptions.Multiline).Groups[1].Value, "wait 1", "show");
            Assert.Contains("meta_textBottom \"Home NAS\"", shown);
            // Item0 opens the server; inside it Item1 is p.jpg, since Item0 is the Movies folder.
            shown = app.Run("click " + Grid + "Item0", "wait 1", "click " + Grid + "Item1", "wait 1", "show");
            Assert.Contains("state: Viewer", shown);
            Assert.Contains("FileName \"p.jpg\"", shown);
            shown = app.Run("back", "wait 1", "click " + Grid + "Item0", "wait 1", "show");
            Assert.Equal(new[] { "Media servers", "Home NAS", "Movies" }, Crumbs(shown));
            Assert.Contains(": m.jpg 64x48]", shown);
            shown = app.Run("back", "show");
            Assert.Equal(new[] { "Media servers", "Home NAS" }, Crumbs(shown));
            Assert.Contains(": p.jpg 64x48]", shown);
            // The network is turned off before the button is clicked and on again after the dump,
            // so the placeholder is checked without leaving the network off.
            shown = app.Run("back", "network off", "click Container/MainListController/View/GridSubActionController/View/GridSubActionButton", "wait 1", "show", "network on");
            Assert.Contains("\"No network connection", shown);
            Assert.DoesNotContain("\"Home NAS\"", shown);
            Assert.Contains("state: Home", app.Run("back", "show"));
            // Going back to Home is expected to stop the media server service.
            Assert.False(MediaServerProvider.ServiceRunning);
        }

        /// <summary>Cfg reads cfg.txt once a process: the host runs as a process of its own, and the file goes once read.</summary>
        [Fact]
        public void CfgAlbumShowsTheConfiguredMedia()
        {
            var pic = Picture("cfg/pic.jpg");
            var clip = Video("cfg/clip.mp4");
            // Each key:value line sets a key, and a "//" line is a comment. The transcript is
            // split at every echoed "> show", so shown[k] is the dump of the k-th show: Home, the
            // storage side list, then after clicking side items 1, 2 and 0, ending in the viewer
            // on the clip.
            var shown = Child("// the album\ncolour:red\nfolderName:My Clips\ndisableTab:Stories\nmedia.mimeType:image/jpeg\nmedia.width:640\nmedia.height:480\nmedia.path:" + pic
                + "\nmedia.mimeType:video/mp4\nmedia.viewMode:Normal360\nmedia.width:1920\nmedia.height:1080\nmedia.path:" + clip + "\n",
                "wait 2", "show", Storage, "wait 1", "show", "click Container/SideListController/View/Scroll View/Viewport/Content/Item1", "show",
                "click Container/SideListController/View/Scroll View/Viewport/Content/Item2", "show", "click Container/SideListController/View/Scroll View/Viewport/Content/Item0",
                "wait 1", "click " + Grid + "Item1", "wait 2", "show").Split("> show");
            Assert.DoesNotContain("Tabs/Stories", shown[1]);
            Assert.Contains("Item0/TitleText \"My Clips\"", shown[2]);
            Assert.Contains(": pic.jpg 640x480]", shown[2]);
            Assert.Contains(": clip.mp4 1920x1080]", shown[2]);
            Assert.Contains("\"No USB storage connected", shown[3]);
            Assert.Contains("state: DlnaGrid", shown[4]);
            Assert.Contains("FileName \"" + clip + "\"", shown[5]);
            // The clip's Normal360 view mode is expected to give 360 thumbnails.
            Assert.Contains("Thumbs360", shown[5]);
        }

        [Fact]
        public void CfgMediaLinesTakeTheKeysSetBeforeThem()
        {
            // The live list is used so the added entries can be removed afterwards; entries from
            // earlier reads are counted in before.
            var medias = Cfg.GetMedias();
            int before = medias.Count;
            try
            {
                // Every media.url or media.path line closes an entry with the media keys set so
                // far. The first entry is a remote video/mp4 at 1920x960 in Normal360. The second
                // changes only the width to 640, the type and the path, so it keeps height 960 and
                // Normal360. The trailing viewMode has no path after it, so only two entries are
                // added.
                ReadCfg("media.mimeType:video/mp4\nmedia.width:1920\nmedia.height:960\nmedia.viewMode:Normal360\nmedia.url:http://h/a.mp4\n"
                    + "media.width:640\nmedia.mimeType:image/jpeg\nmedia.path:/b.jpg\nmedia.viewMode:Panorama\n");
                Assert.Equal(before + 2, medias.Count);
                var (a, b) = (medias[before], medias[before + 1]);
                Assert.Equal(("http://h/a.mp4", "video/mp4", false, 1920, 960, "Normal360"), (a.Data, a.MimeType, a.IsLocal, a.Width, a.Height, a.ViewMode));
                Assert.Equal(("/b.jpg", "image/jpeg", true, 640, 960, "Normal360"), (b.Data, b.MimeType, b.IsLocal, b.Width, b.Height, b.ViewMode));
            }
            finally
            {
                // Drops only what this test added, keeping Cfg's list as other tests found it.
                medias.RemoveRange(before, medias.Count - before);
            }
        }

        [Fact]
        public void SideListEntriesOpenUsbAndNetworkWithAndWithoutTheCfgFolder()
        {
            using var app = new App();
            app.Run("wait 1");
            // Kept so the process-wide folder name can be restored in finally.
            var name = Cfg.VideoFolderName;
            try
            {
                // With an empty name the side list has 2 entries; with a name it also has a
                // MockedAlbum first. USB is always second to last and network last.
                foreach (var folder in new[] { "", "My Clips" })
                {
                    ReadCfg("folderName:" + folder);
                    var provider = new StorageSideListProvider();
                    provider.RequestAllMetadata(new Loaded());
                    var entries = Enumerable.Range(0, provider.GetContentList().GetSize()).Select(i => provider.GetContentList().Get(i)).ToList();
                    Assert.Equal(folder == "" ? 2 : 3, entries.Count);
                    Assert.Equal(folder != "", entries[0] is MockedAlbum);
                    foreach (var entry in entries)
                    {
                        GridList.SideListSelectedFile = entry;
                        // Both click flags are set, so each decision's result depends only on the
                        // selected entry.
                        GridList.USBClick = GridList.DLNAClick = true;
                        Assert.Equal(entry == entries[^2], ScriptableObject.CreateInstance<UsbClickDecision>().Decide(null));
                        Assert.Equal(entry == entries[^1], ScriptableObject.CreateInstance<DlnaClickDecision>().Decide(null));
                    }
                }
            }
            finally
            {
                // Reads the saved name back in through the same reader.
                ReadCfg("folderName:" + name);
            }
        }

        [Fact]
        public void BreadcrumbLevelsFollowTheFolderPath()
        {
            using var app = new App();
            var crumbs = Object.FindObjectOfType<BreadcrumbSubController>();
            // Kept so the global root can be restored even when an assertion fails.
            var root = OTGService.otgRoot;
            try
            {
                // Levels count from this root: ".../Trip/Day 1" is two levels below it.
                OTGService.otgRoot = "/storage/1A2B-3C4D";
                crumbs.SetupBreadcrumb(BreadcrumbType.Usb);
                Assert.Equal(0, GridList.DirectoryLevel);
                crumbs.Setup(new VRGallery.Folder { Data = "/storage/1A2B-3C4D/Trip" }, BreadcrumbType.Usb);
                crumbs.Setup(new VRGallery.Folder { Data = "/storage/1A2B-3C4D/Trip/Day 1" }, BreadcrumbType.Usb);
                Assert.Equal(2, GridList.DirectoryLevel);
                // Going up selects the parent folder as the main-list file, one level above Day 1.
                crumbs.NavigateUp();
                Assert.Equal("/storage/1A2B-3C4D/Trip", ((Solutions.ContentManaging.Models.File)GridList.MainListSelectedFile).Data);
                crumbs.SetupBreadcrumb(BreadcrumbType.MediaServer);
                // Media server folders carry a BucketId and ContentId. Going up is expected to
                // bring back the parent's own ContentId "0", not one worked out from the path.
                crumbs.Setup(new VRGallery.Folder { Data = "MediaServerXROOTY1Z/NAS", BucketId = 7, ContentId = "0" }, BreadcrumbType.MediaServer);
                crumbs.Setup(new VRGallery.Folder { Data = "MediaServerXROOTY1Z/NAS/Movies", BucketId = 7, ContentId = "Movies" }, BreadcrumbType.MediaServer);
                Assert.Equal(2, GridList.DirectoryLevel);
                crumbs.NavigateUp();
                var up = (Solutions.ContentManaging.Models.File)GridList.MainListSelectedFile;
                Assert.Equal(("MediaServerXROOTY1Z/NAS", 7, "0"), (up.Data, up.BucketId, up.ContentId));
            }
            finally
            {
                OTGService.otgRoot = root;
                // Reset together with otgRoot so neither value carries into later tests.
                GridList.MainListButtonClicked = false;
            }
        }

        /// <summary>
        /// No-op callback target for RequestAllMetadata; the test reads the content list directly.
        /// </summary>
        private sealed class Loaded : IProviderService
        {
            public void OnMetadataLoaded() { }
            public void OnAdditionalMetadataLoaded(int index) { }
            public void OnIndexFound(int index) { }
            public void OnSizeChanged() { }
        }

        /// <summary>Cfg's own reader on a file of the test (the process read cfg.txt once, or found none).</summary>
        private void ReadCfg(string text)
        {
            var file = Path.Combine(_dir, "cfg.txt");
            File.WriteAllText(file, text);
            // ReadTestFile is private, so it is reached by reflection; if it is renamed, GetMethod
            // returns null and Invoke throws.
            typeof(Cfg).GetMethod("ReadTestFile", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { file });
        }

        /// <summary>The host in a process of its own with this cfg.txt, removed once the app has started (and read it).</summary>
        private string Child(string cfg, params string[] commands)
        {
            // Fixed path the host reads at start.
            const string path = "/storage/emulated/0/cfg.txt";
            var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            info.ArgumentList.Add(typeof(Host.Program).Assembly.Location);
            // Keeps the child's saved preferences inside the test folder, so they are deleted with
            // it.
            info.Environment["UNITY_PERSISTENT_DATA_PATH"] = Path.Combine(_dir, "prefs");
            Directory.CreateDirectory("/storage/emulated/0");
            File.WriteAllText(path, cfg);
            try
            {
                using var host = Process.Start(info);
                // All commands go in at once, followed by quit. Closing input gives the host
                // end-of-file after them.
                host.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
                host.StandardInput.Close();
                var output = new StringBuilder();
                for (string line; (line = host.StandardOutput.ReadLine()) != null; output.AppendLine(line))
                    if (line.StartsWith("> ")) File.Delete(path);
                host.WaitForExit();
                return output.ToString();
            }
            finally
            {
                // Also covers a host that failed before echoing any command.
                File.Delete(path);
            }
        }

        /// <summary>
        /// Returns the side-list item path whose TitleText equals title, or an empty string when
        /// none matches.
        /// </summary>
        private static string Side(string shown, string title) =>
            Regex.Match(shown, @"(Container/SideListController/View/Scroll View/Viewport/Content/Item\d+)/TitleText """ + Regex.Escape(title) + "\"").Groups[1].Value;

        /// <summary>
        /// Labels of the cloned Breadcrumb objects in dump order; empty when no breadcrumb is
        /// shown.
        /// </summary>
        private static string[] Crumbs(string shown) =>
            Regex.Matches(shown, @"Breadcrumb\(Clone\)/Label ""([^""]*)""").Select(m => m.Groups[1].Value).ToArray();

        /// <summary>A 160x90 MP4 of 4 s: its movie header and video track, no media data.</summary>
        private string Video(string name)
        {
            // An MP4 box: a big-endian 32-bit size that counts the 8 header bytes plus every part,
            // then the 4-letter type, then the parts. Box("ftyp", 8 bytes) gives a size of 16.
            static byte[] Box(string type, params byte[][] parts) => BitConverter.GetBytes(8 + parts.Sum(p => p.Length)).Reverse().Concat(Encoding.ASCII.GetBytes(type)).Concat(parts.SelectMany(p => p)).ToArray();
            // A zeroed buffer of size bytes with each value written big-endian at its offset.
            static byte[] At(int size, params (int At, int Value)[] values)
            {
                var bytes = new byte[size];
                foreach (var (at, value) in values) BitConverter.GetBytes(value).Reverse().ToArray().CopyTo(bytes, at);
                return bytes;
            }
            var path = Path.Combine(_dir, name);
            // The mvhd values at offsets 12 and 16, 1000 and 4000, give the 4 s as 4000/1000. tkhd
            // stores width and height as 16.16 fixed point, so 160 << 16 is 160.0.
            File.WriteAllBytes(path, Box("ftyp", Encoding.ASCII.GetBytes("isom\0\0\0\0")).Concat(Box("moov", Box("mvhd", At(100, (12, 1000), (16, 4000))),
                Box("trak", Box("tkhd", At(84, (76, 160 << 16), (80, 90 << 16))), Box("mdia", Box("hdlr", At(24, (8, 0x76696465))))))).ToArray());
            return path;
        }

        private string Picture(string name)
        {
            var path = Path.Combine(_dir, name);
            // Creates nested folders such as "stick/Trip/Day 1".
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A fresh 64x48 texture as JPEG, which is why the assertions expect "64x48".
            File.WriteAllBytes(path, new Texture2D(64, 48).EncodeToJPG());
            return path;
        }
    }
}
