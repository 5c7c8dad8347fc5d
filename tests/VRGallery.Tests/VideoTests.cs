/*
 * Drives the gallery's video player end to end through App's scripted commands and "show" dumps.
 * Each test writes minimal MP4 boxes (ftyp, moov, mdat) and one-cue SRT files into a fresh folder.
 * Play opens the Album tab, the test's album, the named tile, then the viewer's Play button, and
 * taps to show the menu. Time and Frame read back the current time and frame width. Preferences
 * that carry over between runs are cleared in the constructor, and some again in Dispose. The
 * editor-player tests skip App and advance Host.Program one Step at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AndroidDevice.Internal;
using com.quavilor.androidvrvideo;
using com.unity3d.player;
using Solutions.MediaPlayer.Reticle;
using Solutions.MediaPlayer.Video;
using UnityEngine;
using VRGallery;
using Xunit;
using File = System.IO.File;

namespace GalleryTests
{
    /// <summary>The video player (J28–J35), on videos made in an album of their own (named to be listed first).</summary>
    public class VideoTests : IDisposable
    {
        /// <summary>
        /// Popup is the subtitle list window. Rows are its list items, and Styles is its style
        /// panel.
        /// </summary>
        private const string Menu = "Container/MenuController/View/", Bar = Menu + "VideoSliderUi/", Handle = Bar + "VideoSlider/Handle Slide Area/Handle",
            More = "Container/MoreSubMenuController/MoreSubMenuController/", Popup = "Container/SubtitleListController/View/",
            Rows = Popup + "ScrollGameObject/Scroll View/Viewport/Content/", Styles = Popup + "StylesGameObject/StyleController/View/";
        /// <summary>
        /// A GUID fragment makes the folder unique. The constructor creates it and Dispose deletes
        /// it with everything inside.
        /// </summary>
        private readonly string _dir = Path.Combine(MediaStore.StorageRoot, "DCIM", "!video-" + Guid.NewGuid().ToString("N").Substring(0, 8));

        public VideoTests()
        {
            PlayerPrefs.SetInt("ViewerIntro", 0);
            // Saved sort, order, style and alignment choices are removed so no test starts from
            // what an earlier run left. J35 depends on the style and alignment starting fresh.
            PlayerPrefs.DeleteKey("SortByKey");
            PlayerPrefs.DeleteKey("OrderKey");
            PlayerPrefs.DeleteKey("StyleKey");
            PlayerPrefs.DeleteKey("AlignmentKey");
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The program is stopped first, then the folder is deleted recursively. The style keys
            // are removed again because J35 saves them during its run.
            Host.Program.Stop();
            Directory.Delete(_dir, true);
            PlayerPrefs.DeleteKey("StyleKey");
            PlayerPrefs.DeleteKey("AlignmentKey");
        }

        [Fact]
        public void J28_PlayShowsTheBarsAPauseHoldsTheTimeTheEndReturnsToTheViewerAndBackClosesThePlayer()
        {
            // The 4-second video is chosen so that "wait 5" runs past its end.
            Videos(("short.mp4", 4));
            using var app = new App();
            var playing = Play(app, "short.mp4");
            var paused = app.Run("click " + Menu + "MenuPlayButton", "show");
            var still = app.Run("wait 1", "show");
            var ended = app.Run("click " + Menu + "MenuPlayButton", "wait 5", "show");
            // The video is paused before back, and the controller must then report Stopped.
            var closed = app.Run("click " + Menu + "MenuPlayButton", "wait 1", "back", "show");

            Assert.StartsWith("state: VideoPlayer", playing);
            Assert.Contains(Menu + "FileName \"short.mp4\"", playing);
            Assert.Contains(Bar + "TotalTime \"00:00:04\"", playing);
            Assert.Contains(Bar + "VideoBufferSlider [slider 1]", playing);
            Assert.Contains(Menu + "MenuPlayButton/Icon [sprite Pause]", playing);
            Assert.Contains(Menu + "MenuPlayButton/Icon [sprite Play]", paused);
            Assert.Equal(Time(paused), Time(still));
            Assert.StartsWith("state: Viewer", ended);
            Assert.StartsWith("state: Viewer", closed);
            Assert.Equal(VideoController.Stopped, VideoController.getInstance().State);
            // Playing again after Stopped must reopen the player without a loading spinner.
            var again = app.Run("click " + Menu + "MenuPlayButton", "wait 1", "show");
            Assert.StartsWith("state: VideoPlayer", again);
            Assert.DoesNotContain("Spinner", again);
        }

        [Fact]
        public void J29_DraggingTheBarOrSwipingSeeksWithItsOverlayAndHoveringTheBarPreviews()
        {
            Videos(("long.mp4", 200));
            using var app = new App();
            Play(app, "long.mp4");
            // Dragging the handle 400 px is expected to reach about half of the 200-second video,
            // 100 to 105 s.
            var dragged = app.Run("drag " + Handle + " 400 0", "show");
            // A held swipe opens the seek overlay with a pending "+00:4x" offset. Lifting applies
            // it, which lands 40 to 60 s past the drag.
            var swiping = app.Run("swipe right held", "show");
            var swiped = app.Run("lift", "show");
            var preview = app.Run("hover " + Bar + "VideoSlider/VideoReticleController", "wait 0.5", "show");

            Assert.InRange(Time(dragged), 100, 105);
            Assert.StartsWith("state: SeekingBySwipe", swiping);
            Assert.Matches(@"SeekBySwipeController/View/SeekTime ""\(\+00:4\d\)""", swiping);
            Assert.StartsWith("state: VideoPlayer", swiped);
            Assert.InRange(Time(swiped), Time(dragged) + 40, Time(dragged) + 60);
            Assert.DoesNotContain("SeekTime", swiped);
            Assert.Contains("VideoReticleController/View/Image [image 200x200]", preview);
            // The hovered point on the bar gives a preview position of 100000 ms, the middle of
            // the 200 s video.
            Assert.Equal(100000, VideoController.getInstance().ReticlePositionMs);
        }

        [Fact]
        public void J30_ShortPressesGoToTheNextAndPreviousVideoAndAHeldFastForwardPlaysFasterUntilLetGo()
        {
            Videos(("first.mp4", 200), ("second.mp4", 200));
            using var app = new App();
            Play(app, "first.mp4");
            var next = app.Run("click " + Menu + "FastForwardButton", "wait 0.5", "show");
            var previous = app.Run("click " + Menu + "RewindButton", "wait 0.5", "show");
            // With fast-forward held, three seconds of waiting are expected to advance the video 5
            // to 7 s, which shows faster playback. Release restores the normal icon on the same
            // video.
            var fast = app.Run("press " + Menu + "FastForwardButton", "wait 3", "show");
            var normal = app.Run("release " + Menu + "FastForwardButton", "wait 0.5", "show");

            Assert.Contains(Menu + "FileName \"second.mp4\"", next);
            Assert.Contains(Menu + "FileName \"first.mp4\"", previous);
            Assert.StartsWith("state: SpeedButtonLongPress", fast);
            Assert.Contains(Menu + "FastForwardButton/Icon [sprite DoubleSpeed]", fast);
            Assert.InRange(Time(fast) - Time(previous), 5, 7);
            Assert.StartsWith("state: VideoPlayer", normal);
            Assert.Contains(Menu + "FastForwardButton/Icon [sprite FastForwardSprite]", normal);
            Assert.Contains(Menu + "FileName \"first.mp4\"", normal);
        }

        [Fact]
        public void J31_TheVolumeSliderSetsTheDeviceVolumeAndFollowsTheVolumeKeys()
        {
            Videos(("long.mp4", 200));
            using var app = new App();
            Play(app, "long.mp4");
            // The device volume is set before the menu opens so the slider can be checked at 0.6.
            Solutions.Platforms.PlatformService.Volume = 0.6f;
            var menu = app.Run("click " + Menu + "VolumeButton", "show");
            var dragged = app.Run("drag Container/VolumeMenuController/VolumeSlider/Handle Slide Area/Handle -120 0", "show");
            int afterDrag = com.quavilor.androidvrframework.audio.AudioController.getInstance().getCurrentVolume();
            var key = app.Run("volume up", "show");
            var closed = app.Run("click " + Menu + "VolumeButton", "show");

            Assert.StartsWith("state: VolumeMenu", menu);
            Assert.Contains("VolumeSlider [slider 0.6]", menu);
            Assert.Contains("VolumeSlider [slider 0.3]", dragged);
            // After the drag, the slider reads 0.3 and the device level is expected to be 4. One
            // volume-up key then moves the slider to 0.33.
            Assert.Equal(4, afterDrag);
            Assert.Contains("VolumeSlider [slider 0.33]", key);
            Assert.StartsWith("state: VideoPlayer", closed);
            Assert.DoesNotContain("VolumeSlider", closed);
        }

        [Fact]
        public void J32_TheAspectRatioButtonOfA3DVideoDoublesTheFrameAndBack()
        {
            // The "_TB" suffix in the name gives a 3D video, which shows the aspect ratio button.
            Videos(("scene_TB.mp4", 200));
            using var app = new App();
            var x1 = Play(app, "scene_TB.mp4");
            float width = Frame();
            var x2 = app.Run("click " + Menu + "AspectRatioButton", "show");
            float doubled = Frame();
            var back = app.Run("click " + Menu + "AspectRatioButton", "show");

            Assert.Contains(Menu + "AspectRatioButton/Icon [sprite X1Sprite]", x1);
            Assert.Contains(Menu + "AspectRatioButton/Icon [sprite X2Sprite]", x2);
            // Frame reads the viewer's width. X2 must double it exactly, and X1 must restore it.
            Assert.Equal(2 * width, doubled);
            Assert.Contains(Menu + "AspectRatioButton/Icon [sprite X1Sprite]", back);
            Assert.Equal(width, Frame());
        }

        [Fact]
        public void J33_MoreVideosListsTheSiblingVideosAndAChosenOnePlays()
        {
            // The three siblings are listed in the given order. Item0 is the playing video and is
            // disabled, and Item2 is third.mp4 at 45 s.
            Videos(("first.mp4", 200), ("second.mp4", 30), ("third.mp4", 45));
            using var app = new App();
            Play(app, "first.mp4");
            var strip = app.Run("click " + Menu + "MoreButton", "click " + More + "VideosButton", "wait 0.5", "show");
            // The chosen item becomes the disabled one, and the controller's Url moves to it.
            var chosen = app.Run("click Container/HorizontalListController/View/Scroll View/Viewport/Content/Item2", "wait 0.5", "show");
            var closed = app.Run("click Container/HorizontalListController/View/Close", "wait 0.5", "show");

            const string Strip = "Container/HorizontalListController/View/Scroll View/Viewport/Content/";
            Assert.StartsWith("state: VideoList", strip);
            Assert.Contains(Strip + "Item0 (button, disabled)", strip);
            Assert.Contains(Strip + "Item0/TopText \"first.mp4\"", strip);
            Assert.Contains(Strip + "Item2/TopText \"third.mp4\"", strip);
            Assert.Contains(Strip + "Item2/BottomText \"00:00:45\"", strip);
            Assert.Contains(Strip + "Item2 (button, disabled)", chosen);
            Assert.EndsWith("third.mp4", VideoController.getInstance().Url);
            Assert.StartsWith("state: MoreMenu", closed);
            Assert.Contains(Menu + "FileName \"third.mp4\"", closed);
        }

        [Fact]
        public void J34_ATrackAndTwoLanguagesAreShownUnderTheVideoOnCloseAndAThirdLanguageIsRefused()
        {
            Videos(("talk.mp4", 200));
            // All three subtitle files share the video's base name. ".en" and ".es" add the
            // English and Spanish languages.
            Srt(("talk.srt", "Hello"), ("talk.en.srt", "Hi"), ("talk.es.srt", "Hola"));
            using var app = new App();
            Play(app, "talk.mp4");
            var tracks = app.Run("click " + Menu + "MoreButton", "click " + More + "SubtitleButton", "wait 0.5", "show");
            var languages = app.Run("click " + Popup + "LanguageButton", "wait 0.5", "show");
            // Default is already on, so selecting English (Item1) and then Spanish (Item2) would
            // make a third language. The toast is expected instead.
            var third = app.Run("click " + Rows + "Item1", "click " + Rows + "Item2", "show");
            var shown = app.Run("click " + Popup + "Close", "wait 0.5", "show");

            Assert.StartsWith("state: Subtitles", tracks);
            Assert.Contains(Rows + "Item0/TitleText \"Closed captions off\"", tracks);
            Assert.Contains(Rows + "Item1 (button, disabled)", tracks);
            Assert.Contains(Rows + "Item1/TitleText \"talk.srt\"", tracks);
            Assert.Contains(Rows + "Item0/TitleText \"Default\"", languages);
            Assert.Contains(Rows + "Item2/TitleText \"Spanish\"", languages);
            Assert.Contains("ToastController/View/Text \"You can show up to 2 languages at a time.\"", third);
            Assert.StartsWith("state: MoreMenu", shown);
            // With both languages on, the subtitle image is expected to show the two cues joined
            // by " / ".
            Assert.Contains("ViewerController/SubtitleImage [image 100x100] \"Hello / Hi\"", shown);
        }

        [Fact]
        public void J35_TheChosenStyleAndPositionAreMarkedSentToTheDeviceAndKeptForTheNextRun()
        {
            Videos(("talk.mp4", 200));
            Srt(("talk.srt", "Hello"));
            string styles, kept;
            // The first App picks Style3 and Bottom. The second App must show those choices again,
            // which proves they were saved between runs.
            using (var app = new App())
            {
                Play(app, "talk.mp4");
                styles = app.Run("click " + Menu + "MoreButton", "click " + More + "SubtitleButton", "wait 0.5", "click " + Popup + "StyleButton", "show");
                app.Run("click " + Styles + "Style3Button", "click " + Styles + "BottomButton");
            }
            using (var app = new App())
            {
                Play(app, "talk.mp4");
                kept = app.Run("click " + Menu + "MoreButton", "click " + More + "SubtitleButton", "wait 0.5", "click " + Popup + "StyleButton", "show");
            }

            // The disabled button marks the current choice. Before any pick, that is Style1 and
            // Center.
            Assert.Contains(Styles + "Style1Button (button, disabled)", styles);
            Assert.Contains(Styles + "CenterButton (button, disabled)", styles);
            Assert.Equal((int)StyleController.Style.Style3, VideoController.getInstance().SubtitleStyle);
            Assert.Contains(Styles + "Style3Button (button, disabled)", kept);
            Assert.Contains(Styles + "BottomButton (button, disabled)", kept);
            Assert.Contains(Styles + "Style1Button (button)", kept);
        }

        [Fact]
        public void AVideoThatCannotPlayShowsAToastAndTheViewerCanStillPlayTheOthers()
        {
            Videos(("good.mp4", 200));
            File.WriteAllText(Path.Combine(_dir, "broken.mp4"), "not a video");
            // The text file is dated 2000 and the good video 2030, so the broken one comes after
            // good.mp4 and is reached by fast-forward.
            File.SetLastWriteTime(Path.Combine(_dir, "broken.mp4"), new DateTime(2000, 1, 1));
            using var app = new App();
            Play(app, "good.mp4");
            var broken = app.Run("click " + Menu + "FastForwardButton", "wait 0.5", "show");
            var again = app.Run("click " + Menu + "MenuPlayButton", "wait 0.5", "show");

            Assert.StartsWith("state: Viewer", broken);
            Assert.Contains("ToastController/View/Text \"This video can't be played.\"", broken);
            Assert.Contains(Menu + "MenuPlayButton (button)", broken);
            Assert.StartsWith("state: VideoPlayer", again);
        }

        [Fact]
        public void TimesAreHoursMinutesAndSecondsAndNoTimeIsDashes()
        {
            // 3725 s is 1 h 2 min 5 s. 59.9 is shown as 59, so fractions are dropped rather than
            // rounded. Negative and NaN times give dashes.
            Assert.Equal("01:02:05", Utils.FormatTime(3725));
            Assert.Equal("00:00:59", Utils.FormatTime(59.9));
            Assert.Equal("00:03:20", Utils.FormatTime(200));
            Assert.Equal("--:--", Utils.FormatTime(-1));
            Assert.Equal("--:--", Utils.FormatTime(double.NaN));
        }

        [Fact]
        public void ASeekStaysWithinTheVideoAndASwipeOfAShortVideoMovesByItsLengthNotAMinute()
        {
            Videos(("short.mp4", 20));
            using var app = new App();
            Play(app, "short.mp4");
            // On the 20-second video, the held left swipe is expected to offer "-00:16", not a
            // full minute. Lifting must land at 0, not below it.
            var back = app.Run("swipe left held", "show");
            var start = app.Run("lift", "show");
            // A 2000 px drag goes past the bar's end. It must stop at 00:00:20, end the video and
            // return to the viewer.
            var end = app.Run("drag " + Handle + " 2000 0", "wait 0.5", "show");

            Assert.Contains("SeekTime \"(-00:16)\"", back);
            Assert.Equal(0, Time(start));
            Assert.StartsWith("state: Viewer", end);
            Assert.Contains(Bar + "CurrentTime \"00:00:20\"", end);
        }

        [Fact]
        public void TheViewModeIsTheSavedOneElseTheOneTheNameGives()
        {
            Videos(("a.mp4", 200), ("b_360.mp4", 200), ("c_TB.mp4", 200), ("d_SBS.mp4", 200), ("e_LR.mp4", 200), ("f_360_TB.mp4", 200), ("g_360.mp4", 200), ("h_TB.mp4", 200));
            // A saved Normal2D must win over g's "_360" name. The saved 99 for h is not a view
            // mode, so h is expected to fall back to its "_TB" name.
            PlayerPrefs.SetInt(Path.Combine(_dir, "g_360.mp4") + "_viewmode", (int)ViewMode.Normal2D);
            PlayerPrefs.SetInt(Path.Combine(_dir, "h_TB.mp4") + "_viewmode", 99);
            using var app = new App();
            Play(app, "a.mp4");
            var modes = new[] { Viewer.CurrentViewMode }.Concat(Enumerable.Range(0, 7).Select(_ =>
            {
                // Each pass goes to the next video, then rests the pointer on the menu, before the
                // mode is read.
                app.Run("click " + Menu + "FastForwardButton", "hover " + Menu.TrimEnd('/'), "wait 0.5");
                return Viewer.CurrentViewMode;
            })).ToArray();
            // The saved keys are deleted before the asserts run, so they never outlive the test.
            foreach (var name in new[] { "g_360.mp4", "h_TB.mp4" }) PlayerPrefs.DeleteKey(Path.Combine(_dir, name) + "_viewmode");

            Assert.Equal(new[] { ViewMode.Normal2D, ViewMode.Normal360, ViewMode.TopBottom3D, ViewMode.SideBySide3D, ViewMode.SideBySide3D, ViewMode.TopBottom360, ViewMode.Normal2D, ViewMode.TopBottom3D }, modes);
        }

        [Fact]
        public void OneLanguageMustStayAndAVideoWithoutSubtitlesOffersOnlyNoSubtitles()
        {
            Videos(("talk.mp4", 200), ("quiet.mp4", 200));
            Srt(("talk.srt", "Hello"), ("talk.en.srt", "Hi"));
            using var app = new App();
            Play(app, "talk.mp4");
            // Deselecting Default while it is the only language on is refused with a toast.
            var least = app.Run("click " + Menu + "MoreButton", "click " + More + "SubtitleButton", "wait 0.5", "click " + Popup + "LanguageButton", "wait 0.5", "click " + Rows + "Item0", "show");
            // Adding English, then removing Default, leaves English alone, so only "Hi" is shown.
            var english = app.Run("click " + Rows + "Item1", "click " + Rows + "Item0", "click " + Popup + "Close", "wait 0.5", "show");
            // quiet.mp4 has no subtitle file. Its popup offers only the disabled "off" row, and
            // its language button is disabled.
            var quiet = app.Run("click " + Menu + "MoreButton", "click " + Menu + "FastForwardButton", "wait 0.5", "click " + Menu + "MoreButton", "click " + More + "SubtitleButton", "wait 0.5", "show");

            Assert.Contains("ToastController/View/Text \"Keep at least one language selected.\"", least);
            Assert.Contains("ViewerController/SubtitleImage [image 100x100] \"Hi\"", english);
            Assert.EndsWith("quiet.mp4", VideoController.getInstance().Url);
            Assert.Contains(Rows + "Item0 (button, disabled)", quiet);
            Assert.Contains(Popup + "LanguageButton (button, disabled)", quiet);
            Assert.DoesNotContain("SubtitleImage", quiet);
        }

        [Fact]
        public void ASecondToastStaysItsFullTime()
        {
            Videos(("talk.mp4", 200));
            Srt(("talk.srt", "Hello"), ("talk.en.srt", "Hi"));
            using var app = new App();
            Play(app, "talk.mp4");
            app.Run("click " + Menu + "MoreButton", "click " + More + "SubtitleButton", "wait 0.5", "click " + Popup + "LanguageButton", "wait 0.5", "click " + Rows + "Item0", "wait 2");
            // The second toast comes 2 s after the first and must still be up 2.5 s later. It must
            // keep its own full time and not end on the first one's schedule.
            var second = app.Run("click " + Rows + "Item0", "wait 2.5", "show");

            Assert.Contains("ToastController/View/Text \"Keep at least one language selected.\"", second);
        }

        [Fact]
        public void TheSubtitlePopupClosesWithTheAppBeforeAnyVideoWithoutAnError()
        {
            var app = new App();
            app.Run("wait 1");
            // Earlier exceptions are cleared, so only those thrown while the app closes are
            // checked.
            EngineLoop.Exceptions.Clear();
            app.Dispose();

            Assert.DoesNotContain(EngineLoop.Exceptions, e => e.TargetSite?.DeclaringType == typeof(SubtitleListController));
        }

        [Fact]
        public void ThreeDAudioTurnedOnWhilePlayingGetsTheHeadsTurnFromTheVideo()
        {
            Videos(("sound.mp4", 200));
            using var app = new App();
            Play(app, "sound.mp4");
            // The message is sent to the player's object by its name, as the native side would
            // send it.
            UnityPlayer.UnitySendMessage(UnityEngine.Object.FindObjectOfType<VideoMediaPlayer>().name, "On3dAudioEnableChanged_VideoService", "true");
            app.Run("look 40", "wait 0.5");

            // Looking 40 degrees is expected to reach the controller as a sensor of 0, -40, 0.
            Assert.Equal(new[] { 0, -40, 0 }, VideoController.getInstance().Sensor);
        }

        [Fact]
        public void TheEditorPlayerGivesTheTrueLengthOfA60FpsVideo()
        {
            var player = new UnityVideoPlayer(new GameObject("EditorVideo"));
            // A 4-second, 60 fps file holds 240 samples. Its total time must come out as 4.
            player.Prepare(EditorVideo("sixty.mp4", 4, 60), 0, 0, null, null, 0, 0);
            Frames(3);

            Assert.Equal(4, player.GetTotalTime());
        }

        [Fact]
        public void TheEditorPlayerAnnouncesASecondVideoOnce()
        {
            var player = new UnityVideoPlayer(new GameObject("EditorVideo"));
            int prepared = 0;
            player.OnPrepared = () => prepared++;
            player.Prepare(EditorVideo("one.mp4", 4, 30), 0, 0, null, null, 0, 0);
            Frames(3);
            player.Prepare(EditorVideo("two.mp4", 4, 30), 0, 0, null, null, 0, 0);
            Frames(3);

            // Each of the two Prepare calls must raise OnPrepared once, so the count is 2.
            Assert.Equal(2, prepared);
        }

        [Fact]
        public void TheEditorPlayerAndPreviewDestroyTheTextureTheyReplaceAndTheOneTheyRelease()
        {
            foreach (MediaPlayerBehaviour player in new MediaPlayerBehaviour[] { new UnityVideoPlayer(new GameObject("EditorVideo")), new UnityReticlePlayer(new GameObject("EditorReticle")) })
            {
                var textures = new System.Collections.Generic.List<Texture>();
                player.OnTargetTextureChanged = (texture, orientation) => textures.Add(texture);
                player.Prepare(EditorVideo("one.mp4", 4, 30), 0, 0, null, null, 0, 0);
                Frames(3);
                player.Prepare(EditorVideo("two.mp4", 4, 30), 0, 0, null, null, 0, 0);
                Frames(3);
                // A destroyed Unity object compares equal to null. So the first texture must be
                // destroyed once the second replaces it, and the second one after Release and one
                // more frame.
                Assert.True(textures[0] == null && textures[1] != null);
                player.Release();
                Frames(1);

                Assert.True(textures[1] == null);
            }
        }

        /// <summary>The album opened, the named video's tile, the viewer's Play, then a tap that shows the player's menu.</summary>
        private string Play(App app, string name)
        {
            var home = app.Run("wait 3", "click Container/HomeController/HomeView/Tabs/Album", "wait 2", "show");
            // The album line is found by its quoted folder name followed by "(", and a video tile
            // by ": name ".
            var grid = app.Run("click " + Tile(home, "\"" + Path.GetFileName(_dir) + "("), "wait 2", "show");
            var shown = app.Run("click " + Tile(grid, ": " + name + " "), "wait 1", "click " + Menu + "MenuPlayButton", "wait 1",
                "press PrimaryTouchpad", "release PrimaryTouchpad", "wait 0.5", "show");
            // The pointer rests on the menu, so it does not hide itself while the test uses it.
            app.Run("hover " + Menu.TrimEnd('/'));
            return shown;
        }

        private static string Tile(string shown, string text)
        {
            // When no line matches, the exception carries the whole dump to show what was on
            // screen.
            var line = shown.Split('\n').FirstOrDefault(l => l.Contains(text)) ?? throw new Exception(text + " not in:\n" + shown);
            // The lazy match keeps the path up to its first "/ItemN", so it clicks the tile and
            // not a child of it.
            return Regex.Match(line, @"^.*?/Item\d+").Value;
        }

        /// <summary>The player's time label, in seconds.</summary>
        private static int Time(string shown)
        {
            var t = Regex.Match(shown, @"VideoSliderUi/CurrentTime ""(\d+):(\d+):(\d+)""").Groups;
            // Hours, minutes and seconds become seconds. For example, "00:01:40" gives 100.
            return int.Parse(t[1].Value) * 3600 + int.Parse(t[2].Value) * 60 + int.Parse(t[3].Value);
        }

        /// <summary>The width of the video's frame.</summary>
        private static float Frame()
        {
            return UnityEngine.Object.FindObjectOfType<Viewer2DController>().SizeDelta.x;
        }

        /// <summary>1280x720 MP4s in the album, listed in this order: each a minute older than the one before.</summary>
        private void Videos(params (string Name, int Seconds)[] videos)
        {
            // Be writes the low n bytes of v, most significant first. Box prefixes its parts with
            // their total length plus 8 for the size and type.
            static byte[] Be(ulong v, int n = 4) => Enumerable.Range(0, n).Select(i => (byte)(v >> (8 * (n - 1 - i)))).ToArray();
            static byte[] Box(string type, params byte[][] parts) => Be((ulong)(8 + parts.Sum(p => p.Length))).Concat(Encoding.ASCII.GetBytes(type)).Concat(parts.SelectMany(p => p)).ToArray();
            // This is the standard identity matrix: 1.0 in 16.16 fixed point on the diagonal, and
            // 0x40000000 (1.0 in 2.30) in the last cell.
            var matrix = new ulong[] { 0x10000, 0, 0, 0, 0x10000, 0, 0, 0, 0x40000000 }.SelectMany(v => Be(v)).ToArray();
            // The 40 zero bytes, 36 matrix bytes, width and height make a version 0 tkhd of 84
            // bytes, with the 16.16 sizes at offsets 76 and 80. All the videos share this trak.
            var trak = Box("trak", Box("tkhd", new byte[40], matrix, Be(1280 << 16), Be(720 << 16)), Box("mdia", Box("hdlr", new byte[8], Encoding.ASCII.GetBytes("vide"), new byte[12])));
            for (int i = 0; i < videos.Length; i++)
            {
                // MP4 times count seconds from 1904-01-01. Video i is dated i minutes before
                // 2030-01-01, so each one is older than the one before.
                var made = (ulong)(new DateTime(2030, 1, 1).AddMinutes(-i) - new DateTime(1904, 1, 1)).TotalSeconds;
                // The leading 1 makes this a version 1 mvhd, with 64-bit creation and modification
                // times, a 1000 timescale and a 64-bit duration in milliseconds. For example, 200
                // s gives 200000.
                var mvhd = Box("mvhd", new byte[] { 1, 0, 0, 0 }, Be(made, 8), Be(made, 8), Be(1000), Be((ulong)videos[i].Seconds * 1000, 8));
                File.WriteAllBytes(Path.Combine(_dir, videos[i].Name), Box("ftyp", Encoding.ASCII.GetBytes("isom"), Be(512)).Concat(Box("moov", mvhd, trak)).Concat(Box("mdat", new byte[8])).ToArray());
            }
        }

        /// <summary>An MP4 for the editor's player: its length and a 64x32 video track of that many frames a second.</summary>
        private string EditorVideo(string name, int seconds, int fps)
        {
            static byte[] Be(ulong v) => Enumerable.Range(0, 4).Select(i => (byte)(v >> (8 * (3 - i)))).ToArray();
            static byte[] Box(string type, params byte[][] parts) => Be((ulong)(8 + parts.Sum(p => p.Length))).Concat(Encoding.ASCII.GetBytes(type)).Concat(parts.SelectMany(p => p)).ToArray();
            // The 12 zero bytes cover version/flags and the two times. The timescale of 1000 and
            // the duration in milliseconds follow, and this serves as both the mvhd and the mdhd
            // body.
            var header = new byte[12].Concat(Be(1000)).Concat(Be((ulong)seconds * 1000)).ToArray();
            // In stsz, version/flags and a sample size of 0 take 8 bytes. The sample count is
            // seconds times fps, for example 4 × 60 = 240.
            var mdia = Box("mdia", Box("hdlr", new byte[8], Encoding.ASCII.GetBytes("vide")), Box("mdhd", header), Box("minf", Box("stbl", Box("stsz", new byte[8], Be((ulong)(seconds * fps))))));
            var path = Path.Combine(_dir, name);
            // The 76 zero bytes put the 16.16 width and height at tkhd's offsets 76 and 80. This
            // file has no ftyp or mdat.
            File.WriteAllBytes(path, Box("moov", Box("mvhd", header), Box("trak", Box("tkhd", new byte[76], Be(64 << 16), Be(32 << 16)), mdia)));
            return path;
        }

        private static void Frames(int count)
        {
            // Each Step advances the host program by one frame.
            for (int i = 0; i < count; i++) Host.Program.Step();
        }

        /// <summary>Subtitle files beside the videos, each one cue over the first three minutes.</summary>
        private void Srt(params (string Name, string Text)[] files)
        {
            // Each file holds a single cue, numbered 1, that runs from 0 to 3 minutes, so it is
            // shown wherever the tests look.
            foreach (var (name, text) in files) File.WriteAllText(Path.Combine(_dir, name), "1\n00:00:00,000 --> 00:03:00,000\n" + text + "\n");
        }
    }
}
