/*
 * Drives the Android platform code through the app's own callers: content providers feeding a
 * ScrollableContentList, media players, the OTG mount service, platform texts, the analytics log
 * and deep links. Most tests first write real files (JPEGs, MP4 headers, GIFs, subtitles) into a
 * per-test folder below /storage/emulated/0 or below the temp directory. Then they step the engine
 * loop frame by frame until the awaited callback has fired. The constructor switches
 * Application.platform to Android. Dispose calls Host.Program.Stop, clears the deep link, unmounts
 * the temp folder if this test mounted it, deletes the two sort preferences and removes both
 * folders, so nothing carries over to the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.quavilor.androidvrcommon.utils;
using com.quavilor.androidvrframework.gif;
using com.quavilor.androidvrvideo;
using com.quavilor.androidvrframework.utils;
using com.quavilor.vrgallery.mediaprovider;
using Platforms.Android;
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.MediaPlayer.Gif;
using Solutions.MediaPlayer.Reticle;
using Solutions.MediaPlayer.Video;
using Solutions.Platforms;
using UnityEngine;
using Xunit;

namespace GalleryTests
{
    using File = System.IO.File;

    /// <summary>
    /// The Android plug-in stand-ins through the app's own callers: providers, content lists,
    /// loaders and players answering by name to scene objects, over files each test makes.
    /// </summary>
    public class AndroidTests : IDisposable
    {
        /// <summary>
        /// One engine step. Wait and Until advance EngineLoop in these steps, so one second is
        /// about 60 steps.
        /// </summary>
        private const float Frame = 1f / 60f;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder names and
        /// object names, and leftovers from one test cannot match another's paths.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString("N");
        private readonly string _storage, _temp;

        public AndroidTests()
        {
            Application.platform = RuntimePlatform.Android;
            // Files under _storage sit below the storage root whose folders the album list is
            // expected to show; _temp holds files the tests only open by path.
            _storage = Path.Combine("/storage/emulated/0", "androidtests-" + _id);
            _temp = Path.Combine(Path.GetTempPath(), "androidtests-" + _id);
        }

        public void Dispose()
        {
            Host.Program.Stop();
            MediaController.ClearDeepLink();
            // The mount is static state, so only this test's own mount is undone; a mount of some
            // other folder is left alone.
            if (OtgMountReceiver.MountedRoot == _temp) OtgMountReceiver.Unmount();
            // The album test changes these preferences; deleting them puts later lists back on the
            // default sort.
            PlayerPrefs.DeleteKey("SortByKey");
            PlayerPrefs.DeleteKey("OrderKey");
            foreach (var dir in new[] { _storage, _temp }) if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public void PicturesGridGroupsTheMediaOfItsYearByDayNewestFirst()
        {
            Picture(_storage + "/Camera/a.jpg", 40, 30, new DateTime(1994, 5, 3, 10, 0, 0));
            Picture(_storage + "/Camera/b.jpg", 16, 32, new DateTime(1994, 5, 3, 11, 0, 0));
            Picture(_storage + "/Other/c.jpg", 8, 8, new DateTime(1994, 7, 9, 9, 0, 0));
            Picture(_storage + "/Other/d.jpg", 8, 8, new DateTime(1995, 1, 1, 9, 0, 0));

            // Content Id 1994 picks the year, so d.jpg (1995) drops out. That leaves 3 images plus
            // 2 day headers: size 5, content size 3.
            var (list, shown) = Show(ProviderType.PicturesMainList, new Content { Id = 1994 });
            Assert.Equal((5, 3), (list.List.GetSize(), list.List.GetContentSize()));
            // Days run newest first (Jul 9 before May 3), and within May 3, b.jpg (11:00) comes
            // before a.jpg (10:00).
            Assert.Equal(new[] { "ClusterInfo:Jul 9, 1994", "Image:c.jpg", "ClusterInfo:May 3, 1994", "Image:b.jpg", "Image:a.jpg" },
                shown.Select(c => c.GetType().Name + ":" + (c is VRGallery.ClusterInfo day ? day.DateTakenInString : c.DisplayName)));
            // Entry 3 is b.jpg. Its width and height come from the JPEG written as 16x32, and Data
            // is its full path.
            var b = (TexturedFile)shown[3];
            Assert.Equal((16, 32, _storage + "/Camera/b.jpg"), (b.Width, b.Height, b.Data));
        }

        [Fact]
        public void AlbumsAreTheFoldersHoldingMediaAndAnAlbumListsItsOwnInTheChosenOrder()
        {
            Picture(_storage + "/Beach/big.jpg", 64, 64, DateTime.Now);
            Picture(_storage + "/Beach/small.jpg", 8, 8, DateTime.Now);
            Picture(_storage + "/Beach/mid.jpg", 32, 32, DateTime.Now);
            Picture(_storage + "/Beach/Deeper/other.jpg", 8, 8, DateTime.Now);

            // Other folders on the storage root may appear in the side list, so only this test's
            // folders are kept.
            var albums = Show(ProviderType.AlbumSideList, null).Shown.OfType<VRGallery.Folder>().Where(f => f.Data != null && f.Data.StartsWith(_storage)).ToList();
            // Each folder counts only its own files: Beach has 3, and the picture in Deeper counts
            // for Deeper alone.
            Assert.Equal(new[] { "Beach:3", "Deeper:1" }, albums.Select(a => a.DisplayName + ":" + a.ItemCount));

            // The album list reads these preferences, so they must be set before that list is
            // shown.
            PlayerPrefs.SetInt("SortByKey", (int)VRGallery.SortBy.Size);
            PlayerPrefs.SetInt("OrderKey", (int)VRGallery.Order.Ascending);
            // Ascending size puts the 8x8 picture first and the 64x64 one last.
            Assert.Equal(new[] { "small.jpg", "mid.jpg", "big.jpg" }, Show(ProviderType.AlbumMainList, albums[0]).Shown.Select(c => c.DisplayName));
        }

        [Fact]
        public void ThumbnailsComeWithTheirRealSizeAndACorruptFileIsMarked()
        {
            Picture(_storage + "/Thumbs/good.jpg", 30, 20, DateTime.Now);
            // The bytes are written directly rather than encoded from a texture; the test expects
            // this file to be marked corrupt.
            File.WriteAllBytes(_storage + "/Thumbs/bad.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
            var album = Show(ProviderType.AlbumSideList, null).Shown.OfType<VRGallery.Folder>().Single(f => f.Data == _storage + "/Thumbs");

            // A non-zero thumb size makes the list load thumbnails into Service.Textures. The good
            // picture's texture still has its own 30x20 size, not 256x256.
            var (list, shown) = Show(ProviderType.AlbumMainList, album, new Vector2Int(256, 256));
            var good = (TexturedFile)shown.Single(c => c.DisplayName == "good.jpg");
            var bad = (TexturedFile)shown.Single(c => c.DisplayName == "bad.jpg");
            Assert.False(good.IsCorrupted);
            Assert.True(bad.IsCorrupted);
            Assert.Equal((30, 20), (list.Textures[good.Index].width, list.Textures[good.Index].height));
        }

        [Fact]
        public void PluggingAndPullingAUsbStickReachesOtgServiceAndReloadsTheStorageMenu()
        {
            // The folder must exist on disk before it is handed to the mount receiver.
            Directory.CreateDirectory(_temp);
            // Services are created before the mount, so OTGService can be asserted on once the
            // mount happens.
            new AndroidMediaController().CreateApplicationServices();
            var menu = Home.SelectedMenu;
            // With the Storage menu selected, the mount is expected to reload the side list, which
            // sets SideListButtonClicked. Both statics are restored in finally.
            Home.SelectedMenu = HomeMenu.Storage;
            try
            {
                OtgMountReceiver.Mount(_temp);
                // One frame lets the mount notification reach the service.
                Wait(Frame);
                // otgRoot is compared in its full-path form, since _temp may be relative to the
                // temp directory's spelling.
                Assert.Equal((true, Path.GetFullPath(_temp), true), (OTGService.otgConnected, OTGService.otgRoot, GridList.SideListButtonClicked));
                OtgMountReceiver.Unmount();
                Wait(Frame);
                Assert.False(OTGService.otgConnected);
            }
            finally
            {
                Home.SelectedMenu = menu;
                GridList.SideListButtonClicked = false;
            }
        }

        [Fact]
        public void VideoPlayerTakesItsLengthFromTheMp4HeaderAndCompletesAtItsEnd()
        {
            // 1500 ms, so the header must give a TotalTime of 1.5 s.
            var path = Video(_temp + "/clip.mp4", 1500);
            var player = new GameObject("VideoPlayer-" + _id).AddComponent<VideoMediaPlayer>();
            bool prepared = false, completed = false;
            player.OnPrepared = () => prepared = true;
            player.OnCompleted = () => completed = true;

            player.Prepare(path, mimeType: "video/mp4");
            Until(() => prepared);
            // The precision of 3 compares to three decimal places.
            Assert.Equal(1.5, player.TotalTime, 3);
            // After 1 s of a 1.5 s clip, playback is still running.
            Wait(1f);
            Assert.False(completed);
            // At 2 s in total the end has passed, so OnCompleted must have fired.
            Wait(1f);
            Assert.True(completed);
        }

        [Fact]
        public void AVideoPlayerSetToLoopStartsOverAtItsEndInsteadOfCompleting()
        {
            var path = Video(_temp + "/loop.mp4", 1000);
            var player = new GameObject("VideoPlayer-" + _id).AddComponent<VideoMediaPlayer>();
            bool prepared = false, completed = false;
            player.OnPrepared = () => prepared = true;
            player.OnCompleted = () => completed = true;
            try
            {
                // Looping is set before Prepare, so it is already in force when playback starts.
                player.Looping = true;
                player.Prepare(path, mimeType: "video/mp4");
                Until(() => prepared);
                // 1.5 s into a 1 s clip that loops, the position should be near 0.5 s. The range
                // 0.3–0.7 allows for frame-step slack.
                Wait(1.5f);
                Assert.False(completed);
                Assert.InRange(player.CurrentTime, 0.3, 0.7);
            }
            finally
            {
                // VideoController.getInstance returns one shared instance, so looping is switched
                // off again for later tests.
                VideoController.getInstance().setLooping(false);
            }
        }

        [Fact]
        public void PlayersPreparedWithNoTextureListenerStillStart()
        {
            var gif = new AndroidGifPlayer("Gif-" + _id);
            var reticle = new AndroidReticlePlayer("Reticle-" + _id);

            // No texture callback is set and nulls are passed; both players must still start.
            gif.Prepare(Gif(_temp + "/anim.gif"), 0, 0, null, null, 0, 0);
            reticle.Prepare(Video(_temp + "/clip.mp4", 1000), 0, 0, null, null, 0);
            // These flags live on the shared controller instances, not on the wrappers.
            Assert.True(GifController.getInstance().IsAnimating);
            Assert.True(VideoController.getInstance().ReticlePlaying);
            gif.Release();
            reticle.Release();
        }

        [Fact]
        public void ReleasingAGifDestroysTheTextureItShowed()
        {
            Texture shown = null;
            var player = new AndroidGifPlayer("Gif-" + _id) { OnTargetTextureChanged = (texture, orientation) => shown = texture };
            // OnTargetTextureChanged hands the texture to shown during Prepare, which the next
            // assert relies on.
            player.Prepare(Gif(_temp + "/anim.gif"), 0, 0, null, null, 0, 0);
            Assert.True(shown != null);
            player.Release();
            // One frame lets the release take effect before shown is checked.
            Wait(Frame);
            Assert.True(shown == null);
        }

        [Fact]
        public void SubtitlesBesideAVideoAreOfferedFirstAfterNoSubtitles()
        {
            // A unique base name keeps this video and its subtitle apart from other files in
            // Movies.
            var name = "clip-" + _id;
            Video(_storage + "/Movies/" + name + ".mp4", 1000);
            File.WriteAllText(_storage + "/Movies/" + name + ".srt", "1\n00:00:00,100 --> 00:00:00,900\nHello\n");

            // Only DisplayName is given; the subtitle is found as the same base name with .srt
            // beside the video.
            var shown = Show(ProviderType.Subtitle, new VRGallery.Video { DisplayName = name + ".mp4" }).Shown;
            // Entry 0 is the no-subtitles choice, read through the same platform text lookup.
            Assert.Equal(PlatformService.GetString("video_subtitle_closed_caption"), shown[0].DisplayName);
            // The subtitle file follows, carrying its full path in Data.
            Assert.Equal((name + ".srt", _storage + "/Movies/" + name + ".srt"), (shown[1].DisplayName, ((VRGallery.Subtitle)shown[1]).Data));
        }

        [Fact]
        public void PlatformTextsTurnJavaPlaceholdersAndPluralsIntoFormatsAndShowAMissingKey()
        {
            Assert.Equal("Take off your headset and finish signing in on your phone, then come back to {0}.",
                PlatformService.GetString("remove_your_phone_from_your_gearvr"));
            // The count 2 selects the plural text and fills its placeholder.
            Assert.Equal("You can show up to 2 languages at a time.", PlatformService.GetString("video_subtitle_err_most", 2));
            // A key with no text comes back wrapped in colons.
            Assert.Equal(":no_such_text:", PlatformService.GetString("no_such_text"));
            // Java positions are 1-based and .NET ones 0-based: %2$s becomes {1} and %1$s becomes
            // {0}.
            Assert.Equal("{1} of {0}", AndroidPlatform.ParseStringFormat("%2$s of %1$s"));
        }

        [Fact]
        public void AppliedSortChoiceLandsInTheAnalyticsLog()
        {
            var log = GSIMUtils.LogPath;
            // The log goes to this test's temp folder. The old path is put back in finally, since
            // LogPath is static.
            GSIMUtils.LogPath = _temp + "/gsim.log";
            try
            {
                var sortBy = GapsTests.SortBy();
                var view = sortBy.GetComponentInChildren<SortByView>(true);
                sortBy.Show();
                view.NameToggle.onClick.Invoke();
                sortBy.ApplyChanges();
                // The log line is matched as a JSON fragment carrying the code and the chosen
                // sort, Name.
                Assert.Contains("\"code\":\"SBUT\",\"extra\":\"Name\"", File.ReadAllText(GSIMUtils.LogPath));
            }
            finally
            {
                GSIMUtils.LogPath = log;
            }
        }

        [Fact]
        public void DeepLinkOpensTheLinkedVideoInPicturesOrInItsAlbum()
        {
            var path = Video(_storage + "/Trip/clip.mp4", 1000);
            var media = new AndroidMediaController();

            // Seek 1500 and play true come back unchanged from GetDeepLinkSeek and
            // GetDeepLinkNeedPlay.
            MediaController.SetDeepLink(path, false, 1500, true);
            // With the second argument false, a video file gives type 2.
            Assert.Equal(2, media.GetDeepLinkFileType());
            // RequestFileFromPath builds a Video named after the file.
            Assert.Equal((typeof(VRGallery.Video), "clip.mp4"), (media.RequestFileFromPath().GetType(), media.RequestFileFromPath().DisplayName));
            Assert.Equal((1500, true), (media.GetDeepLinkSeek(), media.GetDeepLinkNeedPlay()));
            // With the second argument true, the type becomes 0 and the album is the file's
            // folder, Trip.
            MediaController.SetDeepLink(path, true, 0, false);
            Assert.Equal((0, "Trip"), (media.GetDeepLinkFileType(), media.RequestAlbumFromPath().DisplayName));
            // A path to a file that does not exist gives -1.
            MediaController.SetDeepLink(path + ".gone.mp4", false, 0, false);
            Assert.Equal(-1, media.GetDeepLinkFileType());
        }

        // ---- helpers ----

        /// <summary>What a list shows: each entry loaded (and its thumbnail, when thumb is given), by index.</summary>
        private sealed class Service : IListService
        {
            /// <summary>
            /// The SortedDictionary orders Loaded.Values by index, which is the order the list
            /// shows. The tests compare whole sequences, so this order matters.
            /// </summary>
            public readonly SortedDictionary<int, Content> Loaded = new SortedDictionary<int, Content>();
            public readonly Dictionary<int, Texture> Textures = new Dictionary<int, Texture>();
            public bool Ready;
            public ScrollableContentList List;

            public void OnContentLoaded(Content content, Texture texture)
            {
                // Keyed by index, a reload of the same entry overwrites it instead of adding a
                // duplicate.
                Loaded[content.Index] = content;
                Textures[content.Index] = texture;
            }

            /// <summary>
            /// Unloads are ignored, so every entry loaded so far stays available to the asserts.
            /// </summary>
            public void OnContentUnloaded(int index) { }
            public void OnSizeChanged() { }
            public void OnListInit() { Ready = true; }
            public void OnScrollInfoLoaded() { }
        }

        /// <summary>The app's list for a provider type, on an object the plug-in answers by name, scrolled to its top.</summary>
        private (Service List, List<Content> Shown) Show(ProviderType type, Content content, Vector2Int thumb = default)
        {
            // Each list gets a unique object name, so two lists in one test do not answer for each
            // other.
            var service = new Service { List = new GameObject("List-" + Guid.NewGuid().ToString("N")).AddComponent<ScrollableContentList>() };
            // Without a thumb argument, thumb is (0, 0).
            service.List.InitCache(thumb, 200, 200);
            service.List.Init(service, ProviderFactory.Get(type, content), new LocalTextureLoader());
            // Init finishes asynchronously; OnListInit sets Ready.
            Until(() => service.Ready);
            service.List.Scroll(0);
            // The wait ends once every entry, or the first 200 of a longer list, has loaded. For
            // example, a size of 5 waits for 5 loads, and an empty list ends at once.
            Until(() => service.Loaded.Count == Math.Min(200, service.List.GetSize()));
            return (service, service.Loaded.Values.ToList());
        }

        private static void Picture(string path, int width, int height, DateTime time)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A blank texture of the given size, encoded as a real JPEG, so readers find the
            // stated width and height.
            File.WriteAllBytes(path, new Texture2D(width, height).EncodeToJPG());
            // The modification time stands as the picture's date, which the grouping by day and
            // year in the first test relies on.
            File.SetLastWriteTime(path, time);
        }

        /// <summary>An MP4 of the given length: its movie header and a 64x32 video track, no media data.</summary>
        private static string Video(string path, int milliseconds)
        {
            // In the mvhd payload, the timescale sits at byte 12 and the duration at byte 16. A
            // timescale of 1000 means the duration counts milliseconds, so 1500 gives 1.5 s.
            var mvhd = new byte[100];
            BigEndian(mvhd, 12, 1000);
            BigEndian(mvhd, 16, milliseconds);
            var tkhd = new byte[84];
            // Width and height of the tkhd payload sit at bytes 76 and 80 as 16.16 fixed point,
            // hence the shift by 16.
            BigEndian(tkhd, 76, 64 << 16);
            BigEndian(tkhd, 80, 32 << 16);
            var hdlr = new byte[24];
            // The handler type at byte 8 of the hdlr payload marks the track as video.
            Encoding.ASCII.GetBytes("vide").CopyTo(hdlr, 8);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The file is ftyp followed by moov, which holds mvhd and a trak with tkhd and
            // mdia/hdlr. Each Box computes its own size, so the nesting needs no manual lengths.
            File.WriteAllBytes(path, Box("ftyp", Encoding.ASCII.GetBytes("isom\0\0\0\0"))
                .Concat(Box("moov", Box("mvhd", mvhd), Box("trak", Box("tkhd", tkhd), Box("mdia", Box("hdlr", hdlr))))).ToArray());
            return path;
        }

        /// <summary>A 4x4 GIF of three frames of 100 ms.</summary>
        private static string Gif(string path)
        {
            var frame = new byte[] { 0x21, 0xF9, 4, 0, 10, 0, 0, 0, 0x2C, 0, 0, 0, 0, 4, 0, 4, 0, 0, 2, 2, 0x44, 0x01, 0 };
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The frame bytes are written three times between the header bytes and the closing
            // byte.
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes("GIF89a").Concat(new byte[] { 4, 0, 4, 0, 0, 0, 0 })
                .Concat(frame).Concat(frame).Concat(frame).Concat(new byte[] { 0x3B }).ToArray());
            return path;
        }

        private static byte[] Box(string type, params byte[][] parts)
        {
            // Four zero bytes reserve room for the size, followed by the type and the parts in
            // order.
            var box = new byte[4].Concat(Encoding.ASCII.GetBytes(type)).Concat(parts.SelectMany(p => p)).ToArray();
            // The size includes the 8-byte header. For example, hdlr with its 24-byte payload
            // gives 32, written as 00 00 00 20.
            BigEndian(box, 0, box.Length);
            return box;
        }

        private static void BigEndian(byte[] bytes, int at, int value)
        {
            // Most significant byte first. For example, 1000 becomes 00 00 03 E8, and 64 << 16
            // becomes 00 40 00 00.
            for (int i = 0; i < 4; i++) bytes[at + i] = (byte)(value >> (24 - 8 * i));
        }

        private static void Wait(float seconds)
        {
            // Time accumulates in float steps of Frame, so a wait lasts whole frames, about 60 for
            // each second.
            for (float t = 0; t < seconds; t += Frame) EngineLoop.Step(Frame);
        }

        private static void Until(Func<bool> done)
        {
            // The loop stops after 600 steps (10 s of engine time). A condition that never comes
            // true then fails the assert instead of hanging the test.
            for (int i = 0; i < 600 && !done(); i++) EngineLoop.Step(Frame);
            Assert.True(done());
        }
    }
}
