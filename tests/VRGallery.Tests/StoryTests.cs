/*
 * Exercises stories and deep links end to end through App, whose Run takes scripted input commands
 * and returns the "show" text dump that the asserts search. It also unit-tests the slideshow
 * clock, the desktop story player, the deep link robot and the story providers. Fixtures are JPEGs
 * and an MP4 written into the folders _dir + "-a" and _dir + "-b", with file times set from _day.
 * Dispose deletes those folders and resets the static state that the app and the robot leave
 * behind. The providers are read through a real ScrollableContentList, and a Service records each
 * item it loads by index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider;
using Platforms.Android;
using Platforms.Android.Providers;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;
using Xunit;
using File = System.IO.File;
using Object = UnityEngine.Object;

namespace GalleryTests
{
    /// <summary>Stories (J19, J20) and the launch from a deep link (J3), on media made in folders of their own, dated far ahead so their stories come first.</summary>
    public class StoryTests : IDisposable
    {
        /// <summary>
        /// Every item line in a grid dump starts with this path, so Item can cut it off to reach
        /// the "ItemN" segment.
        /// </summary>
        private const string Grid = "Container/MainListController/View/Scroll View/Viewport/Content/";
        private const string Menu = "Container/MenuController/View/";
        /// <summary>
        /// Eight hex digits of a GUID keep each test's folders apart. Only the "-a" and "-b"
        /// siblings are ever created, and their folder names come back as story titles, so asserts
        /// rebuild titles from Path.GetFileName(_dir).
        /// </summary>
        private readonly string _dir = Path.Combine(MediaStore.StorageRoot, "DCIM", "stories-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        // File times end at 2446-05-10 (later ones are cut to it): early 2446 is newer than most media.
        private readonly DateTime _day = new DateTime(2446, 1, 1, 8, 0, 0).AddDays(new System.Random().Next(100));

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test.
        /// </summary>
        public StoryTests() => PlayerPrefs.SetInt("ViewerIntro", 0);

        public void Dispose()
        {
            // A test may create only one of the folders, so each one is deleted only if it exists.
            foreach (var dir in new[] { _dir + "-a", _dir + "-b" }) if (Directory.Exists(dir)) Directory.Delete(dir, true);
            MediaController.ClearDeepLink();
            Home.SelectedMenu = HomeMenu.None;
            // Static handlers outlive the App, so they are cleared here to keep one test from
            // reaching into the next.
            Solutions.InputManager.Scripts.InputManager.OnSwipe = null;
        }

        [Fact]
        public void J19_TheStoriesTabListsStoryCardsAStoryOpensItsContentsAndBackReturns()
        {
            // Tiles come an hour apart (hours 0, 1, 2). broken.jpg is truncated to 40 bytes, which
            // gives it the error icon asserted below.
            Pictures("-b", 0, "one.jpg", "two.jpg", "broken.jpg");
            using var app = new App();
            var list = app.Run("wait 3", "click Container/HomeController/HomeView/Tabs/Stories", "wait 2", "show");
            // The story card is found by its title line "<folder>-b / " and clicked by its ItemN
            // path.
            var story = app.Run("click " + Grid + Item(list, Path.GetFileName(_dir) + "-b / "), "wait 2", "show");
            var back = app.Run("back", "wait 1", "show");

            Assert.StartsWith("state: Grid", list);
            // The card caption is "folder-b / date", with the date in Day's "MMM d, yyyy" form.
            Assert.Contains("meta_textCenter \"" + Path.GetFileName(_dir) + "-b / " + Day(_day) + "\"", list);
            Assert.StartsWith("state: StoryDetailsGrid", story);
            Assert.Contains("[sprite PlayFlat]", story);
            Assert.Contains(": two.jpg 40x30]", story);
            Assert.Contains("[sprite PhotoErrorIcon]", story);
            Assert.StartsWith("state: Grid", back);
            Assert.Contains(Path.GetFileName(_dir) + "-b / ", back);
        }

        [Fact]
        public void J20_AStoryPlaysEachPictureForItsTimeWithMusicPausesSkipsSeeksAndEnds()
        {
            // The "-b" pictures sit five days after the "-a" pictures, so in the player "-a" is
            // the story after "-b". Fast-forward shows "-a" and rewind returns to "-b".
            Pictures("-a", 0, "a1.jpg", "a2.jpg", "a3.jpg");
            Pictures("-b", 5, "one.jpg", "broken.jpg", "three.jpg");
            using var app = new App();
            var list = app.Run("wait 3", "click Container/HomeController/HomeView/Tabs/Stories", "wait 2", "show");
            // Opening the story shows its details grid, and clicking Item0 there starts the story
            // player.
            var playing = app.Run("click " + Grid + Item(list, Path.GetFileName(_dir) + "-b / "), "wait 2", "click " + Grid + "Item0", "wait 1", "show");
            var paused = app.Run("click " + Menu + "MenuPlayButton", "wait 1", "show");
            // The first click resumes playback after the pause, and the second skips to the next
            // story.
            var next = app.Run("click " + Menu + "MenuPlayButton", "click " + Menu + "FastForwardButton", "wait 1", "show");
            var previous = app.Run("click " + Menu + "RewindButton", "wait 1", "show");
            // Dragging the slider 200 px to the right runs the story to its end. After three
            // seconds the player has closed back to the details grid.
            var ended = app.Run("drag " + Menu + "VideoSliderUi/VideoSlider 200 0", "wait 3", "show");

            Assert.StartsWith("state: StoryPlayer", playing);
            // One of the numbered effects and music tracks is expected, so the pattern accepts any
            // digit.
            Assert.Matches("story effect: \\w+_0\\d, music: track \\d", playing);
            Assert.Contains("StoryTitle \"" + Path.GetFileName(_dir) + "-b\"", playing);
            Assert.Contains("CurrentTime \"00:00:01\"", playing);
            // Three pictures, the broken one included, are expected to make nine seconds in total.
            Assert.Contains("TotalTime \"00:00:09\"", playing);
            Assert.Contains("music: off", paused);
            Assert.Contains("CurrentTime \"00:00:01\"", paused);
            Assert.Contains("FileName \"" + Path.GetFileName(_dir) + "-a\"", next);
            Assert.Contains("FileName \"" + Path.GetFileName(_dir) + "-b\"", previous);
            Assert.StartsWith("state: StoryDetailsGrid", ended);
            Assert.DoesNotContain("story effect", ended);
        }

        [Fact]
        public void J03_ADeepLinkOpensItsVideoPlayingFromItsTimeAndOneToAGoneFileStartsAtHome()
        {
            // The 60000 ms clip lives in "-a". The deep link's path, seek and play flag are passed
            // to App as "Name=value" settings.
            var video = Video(_dir + "-a/clip.mp4", 60000);
            string playing, gone;
            using (var app = new App("MediaController.DeepLinkPath=" + video, "MediaController.DeepLinkSeekMs=30000", "MediaController.DeepLinkPlay=true"))
            {
                playing = app.Run("wait 2", "press PrimaryIndexTrigger", "release PrimaryIndexTrigger", "wait 0.5", "show");
            }
            // The ".gone.mp4" path was never written, so this second launch is expected to fall
            // back to Home.
            using (var app = new App("MediaController.DeepLinkPath=" + video + ".gone.mp4")) gone = app.Run("wait 2", "show");

            Assert.StartsWith("state: VideoPlayer", playing);
            Assert.DoesNotContain("LoadingScreen/Splash", playing);
            Assert.Contains("FileName \"clip.mp4\"", playing);
            // The prefix accepts any time from 30 to 39 seconds, which follows from the 30000 ms
            // seek.
            Assert.Contains("CurrentTime \"00:00:3", playing);
            Assert.StartsWith("state: Home", gone);
            Assert.Contains("Tabs/Pictures (button)", gone);
        }

        [Fact]
        public void StoriesAreRunsOfMediaWithoutADayLongGapAndOfAtLeastThree()
        {
            // Moving a3 to hour 23 leaves a 22-hour gap after a2 at hour 1. That is under a day,
            // so a1 to a3 stay one story. The b pictures at day 3 start 49 hours after a3 and form
            // a separate story. c1 and c2 at day 9 are only two, so they form no story.
            Pictures("-a", 0, "a1.jpg", "a2.jpg", "a3.jpg");
            File.SetLastWriteTime(_dir + "-a/a3.jpg", _day.AddHours(23));
            Pictures("-a", 3, "b1.jpg", "b2.jpg", "b3.jpg", "b4.jpg");
            Pictures("-b", 9, "c1.jpg", "c2.jpg");

            // Only stories whose names start with this test's folder are kept, because other media
            // on storage also produces stories.
            var stories = List(new AndroidStoryMainProvider(null)).OfType<VRGallery.Story>().Where(s => s.DisplayName.StartsWith(Path.GetFileName(_dir))).ToList();
            // Empty placeholders are dropped. A nested Story entry is written as "Story", and
            // every other entry as its DisplayName.
            string Page(VRGallery.Story story) => string.Join(" ", List(new AndroidStoryContentProvider(story)).Where(c => !(c is VRGallery.Empty)).Select(c => c is VRGallery.Story ? "Story" : c.DisplayName));

            Assert.Equal(new[] { "Story b1.jpg b2.jpg b3.jpg b4.jpg", "Story a1.jpg a2.jpg a3.jpg" }, stories.Select(Page));
            // _day is at 08:00, so adding 23 hours reaches 07:00 the next day. The range therefore
            // spans two different dates.
            Assert.Equal(Day(_day) + " - " + Day(_day.AddHours(23)), stories[1].FormatedDate);
        }

        [Fact]
        public void TheSlideshowClockRunsByFrameTimeStopsAFrameShortOfTheEndSeeksForOneFrameAndLoopsToZero()
        {
            var player = new SlideshowPlayer();
            int completed = 0;
            player.OnCompleted = () => completed++;
            // Prepare is given a length of 1.01 s and a start of 0. Each frame adds 1/60 s.
            player.Prepare(null, 0, 0, null, null, 1.01, 0);
            Frames(player, 30);
            var half = player.GetCurrentTime();
            player.Pause();
            Frames(player, 30);
            var paused = player.GetCurrentTime();
            player.Resume();
            // Thirty frames reach 1.0 s, and one more would pass 1.01. The test expects the clock
            // to hold at 1.0 and OnCompleted to fire on each of the remaining 10 frames.
            Frames(player, 40);
            var end = player.GetCurrentTime();
            // IsSeek is expected to read true right after SeekTo and false after one frame.
            player.SeekTo(0.255);
            var seeking = player.IsSeek();
            Frames(player, 1);
            player.SetLooping(true);
            // Fifty frames from 0.255 pass the 1.01 end once. With looping on, the clock wraps,
            // and the test expects five frames' time past zero.
            Frames(player, 50);

            Assert.Equal(0.5, half, 3);
            Assert.Equal(half, paused);
            Assert.Equal((10, 1.0), (completed, Math.Round(end, 3)));
            Assert.True(seeking && !player.IsSeek());
            Assert.Equal(5 / 60.0, player.GetCurrentTime(), 3);
        }

        [Fact]
        public void ASlideshowPreparedPartwayStartsThere()
        {
            var player = new SlideshowPlayer();
            // Length 6 s and start 2 s. Thirty frames of 1/60 s are expected to give 2.5.
            player.Prepare(null, 0, 0, null, null, 6, 2);
            Frames(player, 30);

            Assert.Equal(2.5, player.GetCurrentTime(), 3);
        }

        [Fact]
        public void TheDesktopStoryPlayerDrawsOnItsOwnTextureAndLeavesTheSharedBlackOne()
        {
            var player = new UnityStoryPlayer();
            Texture target = null;
            player.OnTargetTextureChanged = (texture, orientation) => target = texture;
            player.Prepare(null, 0, 0, null, null, 6, 0);

            // The desktop player is expected to announce a texture of its own, 1600x900.
            Assert.Equal((1600, 900), (target.width, target.height));
            // Texture2D.blackTexture must keep its 4x4 size, which shows the player did not draw
            // onto or resize the shared texture.
            Assert.Equal((4, 4), (Texture2D.blackTexture.width, Texture2D.blackTexture.height));
        }

        [Fact]
        public void TheDeepLinkRobotTakesOneStepPerListLoad()
        {
            // The GUID name keeps this robot's object apart from others in the scene.
            var robot = new GameObject("robot-" + Guid.NewGuid().ToString("N")).AddComponent<DeepLinkRobot>();
            var video = new VRGallery.Video();
            var album = new VRGallery.Folder();
            try
            {
                // The Pictures run expects five entries: the tab after Run, the same tab after two
                // list loads, then the file click, play and finish.
                robot.Setup(VRGallery.Tab.Pictures, null, video, 0, true);
                var pictures = Steps(robot, 4);
                // The Album run has one fewer load. Its steps are the side-list click on the
                // album, the file click, then finish.
                robot.Setup(VRGallery.Tab.Album, album, video, 0, false);
                var albums = Steps(robot, 3);

                Assert.Equal(new[] { "Pictures", "Pictures", "Pictures click", "Pictures play", "Pictures finish" }, pictures);
                Assert.Equal(new[] { "Album", "Album side", "Album click", "Album finish" }, albums);
            }
            finally
            {
                Object.DestroyImmediate(robot.gameObject);
                // These static flags and selections are shared with the app, so they are reset
                // even when an assert fails.
                GridList.MainListButtonClicked = GridList.SideListButtonClicked = ViewerMenu.PlayButtonClicked = Splash.FinishDeeplinkFlow = false;
                GridList.MainListSelectedFile = GridList.SideListSelectedFile = null;
                Home.SelectedMenu = HomeMenu.None;
            }

            // What each step did: the tab, then the side click, file click, play or finish it made (flags cleared between steps).
            List<string> Steps(DeepLinkRobot r, int loads)
            {
                // The loop runs loads + 1 times. It records the state after Run, then after each
                // OnListLoaded. The last pass records without loading again.
                var done = new List<string>();
                Home.SelectedMenu = HomeMenu.None;
                r.Run();
                for (int i = 0; i <= loads; i++)
                {
                    var step = Home.SelectedMenu.ToString();
                    // The side and main clicks count only when they picked the album or video that
                    // was given to Setup.
                    if (GridList.SideListButtonClicked && GridList.SideListSelectedFile == album) step += " side";
                    if (GridList.MainListButtonClicked && GridList.MainListSelectedFile == video) step += " click";
                    if (ViewerMenu.PlayButtonClicked) step += " play";
                    if (Splash.FinishDeeplinkFlow) step += " finish";
                    done.Add(step);
                    // Clearing the flags after each record makes an entry show only what that one
                    // step did.
                    GridList.MainListButtonClicked = GridList.SideListButtonClicked = ViewerMenu.PlayButtonClicked = Splash.FinishDeeplinkFlow = false;
                    if (i < loads) r.OnListLoaded();
                }
                return done;
            }
        }

        // ---- helpers ----

        /// <summary>The item (ItemN) whose shown line holds the text.</summary>
        private static string Item(string shown, string text)
        {
            // First throws if no grid line holds the text. The part after Grid up to the next "/"
            // is the item name.
            var line = shown.Split('\n').First(l => l.Contains(text) && l.StartsWith(Grid));
            return line.Substring(Grid.Length).Split('/')[0];
        }

        /// <summary>Pictures (40x30) an hour apart from the test's day plus some days; a name with "broken" is a cut-off JPEG.</summary>
        private void Pictures(string folder, int days, params string[] names)
        {
            Directory.CreateDirectory(_dir + folder);
            for (int i = 0; i < names.Length; i++)
            {
                var path = Path.Combine(_dir + folder, names[i]);
                // A fresh 40x30 texture is encoded for each file. Only a name containing "broken"
                // is cut to its first 40 bytes.
                var jpg = new Texture2D(40, 30).EncodeToJPG();
                File.WriteAllBytes(path, names[i].Contains("broken") ? jpg.Take(40).ToArray() : jpg);
                // File i is dated days after _day plus i hours. The story grouping and ordering in
                // the tests depend on these times.
                File.SetLastWriteTime(path, _day.AddDays(days).AddHours(i));
            }
        }

        /// <summary>An MP4 of the given length: its movie header and a 64x36 video track, dated on the test's day.</summary>
        private string Video(string path, int milliseconds)
        {
            // Box writes a 4-byte size placeholder, then the type, then the concatenated parts.
            // The total length is written over the placeholder in big-endian order, which MP4
            // boxes use.
            byte[] Box(string type, params byte[][] parts)
            {
                var box = new byte[4].Concat(Encoding.ASCII.GetBytes(type)).Concat(parts.SelectMany(p => p)).ToArray();
                BitConverter.GetBytes(box.Length).Reverse().ToArray().CopyTo(box, 0);
                return box;
            }
            // Fields returns a zeroed block of the given size, with each 32-bit value written
            // big-endian at its byte offset.
            byte[] Fields(int size, params (int At, int Value)[] values)
            {
                var bytes = new byte[size];
                foreach (var (at, value) in values) BitConverter.GetBytes(value).Reverse().ToArray().CopyTo(bytes, at);
                return bytes;
            }
            var hdlr = Fields(24);
            // In hdlr, the version/flags and pre_defined fields take 8 bytes, so the handler type
            // "vide" goes at offset 8.
            Encoding.ASCII.GetBytes("vide").CopyTo(hdlr, 8);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // In a version 0 mvhd, the timescale is at offset 12 and the duration at 16. A
            // timescale of 1000 makes the duration milliseconds. In tkhd, width and height are
            // 16.16 fixed point at offsets 76 and 80, so 64 << 16 means 64 pixels.
            File.WriteAllBytes(path, Box("ftyp", Encoding.ASCII.GetBytes("isom\0\0\0\0")).Concat(Box("moov", Box("mvhd", Fields(100, (12, 1000), (16, milliseconds))),
                Box("trak", Box("tkhd", Fields(84, (76, 64 << 16), (80, 36 << 16))), Box("mdia", Box("hdlr", hdlr))))).ToArray());
            File.SetLastWriteTime(path, _day);
            return path;
        }

        /// <summary>
        /// The invariant culture keeps month names the same on every machine.
        /// </summary>
        private static string Day(DateTime day) => day.ToString("MMM d, yyyy", System.Globalization.CultureInfo.InvariantCulture);

        private static void Frames(SlideshowPlayer player, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The engine is advanced by one 60th of a second, and then the player's Update is
                // called directly.
                EngineLoop.Step(1f / 60f);
                player.Update();
            }
        }

        /// <summary>Every item of a provider's list, loaded through the app's content list.</summary>
        private static List<Content> List(IContentProvider provider)
        {
            // Each call builds a new list object, and the finally block destroys it.
            var service = new Service { List = new GameObject("List-" + Guid.NewGuid().ToString("N")).AddComponent<ScrollableContentList>() };
            try
            {
                service.List.InitCache(default, 200, 200);
                service.List.Init(service, provider, new LocalTextureLoader());
                // Scrolling starts only after OnListInit has set Ready. Then it waits until every
                // item, up to the first 200, has loaded.
                Until(() => service.Ready);
                service.List.Scroll(0);
                Until(() => service.Loaded.Count == Math.Min(200, service.List.GetSize()));
                // The SortedDictionary is keyed by content index, so Values come out in list
                // order.
                return service.Loaded.Values.ToList();
            }
            finally
            {
                Object.DestroyImmediate(service.List.gameObject);
            }
        }

        private sealed class Service : IListService
        {
            /// <summary>
            /// Loading the same index again replaces the earlier entry, so the count tracks
            /// distinct indexes.
            /// </summary>
            public readonly SortedDictionary<int, Content> Loaded = new SortedDictionary<int, Content>();
            public bool Ready;
            public ScrollableContentList List;
            public void OnContentLoaded(Content content, Texture texture) => Loaded[content.Index] = content;
            public void OnContentUnloaded(int index) { }
            public void OnSizeChanged() { }
            public void OnListInit() => Ready = true;
            public void OnScrollInfoLoaded() { }
        }

        private static void Until(Func<bool> done)
        {
            // It waits at most 600 frames, which is ten seconds of engine time. The assert then
            // fails the test if the condition never became true.
            for (int i = 0; i < 600 && !done(); i++) EngineLoop.Step(1f / 60f);
            Assert.True(done());
        }
    }
}
