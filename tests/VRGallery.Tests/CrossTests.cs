/*
 * Drives the gallery end to end through App, which takes scripted commands (wait, click, look,
 * hold, swipe, headset off/on, show) and returns text; the text from show starts with a "state:"
 * line and lists scene objects by path, and the tests match against it. A few tests skip the app
 * and build one or two components, then call a decision or formatting method directly. Static
 * settings a test changes (log path, catalogue root, strings path, debug mode, first scene, view
 * mode, time scale) are put back in finally blocks so later tests start from the defaults. Picture
 * must run before the App is created, and Open relies on the tile that Picture's file produces.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using com.quavilor.androidvrcommon.utils;
using com.quavilor.vrgallery.mediaprovider;
using com.quavilor.vrgallery.mediaprovider.recommended;
using com.unity3d.player;
using Solutions.Platforms;
using UnityEngine;
using VRGallery;
using Xunit;

namespace GalleryTests
{
    /// <summary>Recenter, handheld menu, headset off and on, feedback, the app's texts, analytics, developer aids.</summary>
    public class CrossTests
    {
        /// <summary>
        /// Gives each caller its own folder by naming it with a dashless GUID, so runs don't share
        /// files; each caller deletes it in a finally block.
        /// </summary>
        private static string TempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "cross-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void AFreshPanelFindsItsCanvasGroupAndIsShownWhenOpaque()
        {
            // The component is added to a bare GameObject, so whatever PopulateOnInspector finds
            // must come from this object alone.
            var panel = new GameObject("Panel").AddComponent<View>();

            // The visibility checks run only after PopulateOnInspector has done its lookups, and
            // no frame is stepped between showing and hiding.
            panel.PopulateOnInspector();
            Assert.True(panel.isVisible);
            panel.HideInstantly();
            Assert.True(panel.isHidden);
        }

        /// <summary>A picture of its own, dated in a year of its own; returns its folder.</summary>
        private static string Picture()
        {
            // Puts the folder under DCIM on the emulated storage root, where the app's Pictures
            // tab looks, and adds eight GUID hex digits so the folder doesn't clash with other
            // tests' pictures.
            var dir = Path.Combine("/storage/emulated/0", "DCIM", "cross-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, "one.png");
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAD0lEQVR42mNowAEYBlICABnRSAGUcDS9AAAAAElFTkSuQmCC"));
            // The write time decides which year tile the picture appears under. Open searches the
            // year list for "2437", so this date must match that string.
            File.SetLastWriteTime(path, new DateTime(2437, 1, 1));
            // Written before the caller creates its App, so each test starts from the same
            // ViewerIntro value whatever an earlier run stored.
            PlayerPrefs.SetInt("ViewerIntro", 0);
            return dir;
        }

        /// <summary>Opens it from its year in the Pictures tab.</summary>
        private static void Open(App app)
        {
            // Takes the first line of the dump that contains text and keeps everything up to the
            // first "/ItemN" segment, which gives the grid item's own path. For example,
            // "…/Grid/Item3/TitleText \"2437\"" becomes "…/Grid/Item3". The lazy .*? stops at the
            // first ItemN, and First throws if no line matches.
            string Tile(string shown, string text) => Regex.Match(shown.Split('\n').First(l => l.Contains(text)), @"^.*?/Item\d+").Value;
            // Waits three seconds for startup, then opens the Pictures tab. The trailing show
            // returns the year tiles for Tile to search.
            var years = app.Run("wait 3", "click Container/HomeController/HomeView/Tabs/Pictures", "wait 2", "show");
            // Clicking the year tile opens its grid. The grid's dump is then searched for the line
            // naming one.png, and that tile is clicked to open the viewer.
            var grid = app.Run("click " + Tile(years, "TitleText \"2437"), "wait 2", "show");
            app.Run("click " + Tile(grid, ": one.png "), "wait 2");
        }

        [Fact]
        public void LookingAwayFromAPictureOffersToReorientAndAHeldClickTurnsTheView()
        {
            var picture = Picture();
            string message, turned;
            try
            {
                using var app = new App();
                Open(app);
                // A 90° look is taken far enough from the picture for the reorient prompt to
                // appear; the assertions below check that it did.
                message = app.Run("look 90", "show");
                // Holding the touchpad while looking to 80° and then releasing turns the view by
                // that yaw. look 0 and back return the app to a neutral pose before disposal.
                turned = app.Run("press PrimaryTouchpad", "look 80", "release PrimaryTouchpad", "wait 0.5", "show", "look 0", "back");
            }
            finally
            {
                // Deletes recursively because the folder still holds one.png. The finally runs
                // even when Open or Run throws.
                Directory.Delete(picture, true);
            }

            Assert.StartsWith("state: ReorientByClick", message);
            Assert.Contains("Container/ReorientController/View/Text \"Tap to reorient the view\"", message);
            // Carriage returns are stripped so the newline between the state line and the turn
            // line matches whatever line ending the dump uses.
            Assert.StartsWith("state: Viewer\nview turned: yaw 80, pitch 0", turned.Replace("\r", ""));
            Assert.Contains("Container/ViewerController/View/Canvas/Viewer2D/Image1/Image [image", turned);
            Assert.DoesNotContain("Tap to reorient", turned);
        }

        [Fact]
        public void ALongPressOpensTheHandheldMenuWhichSwipesSelectInAndWhichHidesWhenIdleOrOnAnotherController()
        {
            var picture = Picture();
            string menu, idle, changed, home;
            try
            {
                using var app = new App();
                Open(app);
                // A 1.5 s trigger hold is the long press that opens the menu. One swipe right
                // moves the selection to the item whose title reads Brightness.
                menu = app.Run("hold PrimaryIndexTrigger 1.5", "wait 1", "swipe right", "show");
                // Six idle seconds with no input are enough for the menu to close on its own, so
                // the Viewer state is back.
                idle = app.Run("wait 6", "show");
                // Switching to the Gamepad controller closes the menu; switching back to
                // RTrackedRemote leaves the next step with the remote again.
                changed = app.Run("hold PrimaryIndexTrigger 1.5", "controller Gamepad", "show", "controller RTrackedRemote");
                // Two swipes right, then a 0.1 s touchpad tap, activate the item that leads back
                // to the Home state.
                home = app.Run("hold PrimaryIndexTrigger 1.5", "wait 1", "swipe right", "swipe right", "hold PrimaryTouchpad 0.1", "wait 1", "show");
            }
            finally
            {
                Directory.Delete(picture, true);
            }

            // Path prefix of every menu object in the dump, so both the presence and the absence
            // of the menu are checked against one string.
            const string Menu = "GearVRControllerInput(Clone)/Controller/HandheldMenuPivot/Menu/View/";
            Assert.StartsWith("state: HandHeldMenu", menu);
            Assert.Contains(Menu + "CenterTitle \"Brightness\"", menu);
            Assert.Contains(Menu + "Buttons/Reposition (button)", menu);
            Assert.DoesNotContain("Buttons/Slideshow", menu);
            Assert.StartsWith("state: Viewer", idle);
            Assert.DoesNotContain(Menu, idle);
            Assert.StartsWith("state: Viewer", changed);
            Assert.StartsWith("state: Home", home);
        }

        [Fact]
        public void HeadsetOffIgnoresClicksAndPuttingItOnRecentresTheView()
        {
            using var app = new App();
            // Two quick 0.1 s back presses make the double back that starts reorienting. A
            // touchpad tap while looking 40° then turns the view by 40.
            var turned = app.Run("wait 3", "hold Back 0.1", "hold Back 0.1", "look 40", "hold PrimaryTouchpad 0.2", "look 0", "show");
            // The second double back enters ReorientingByButton again. The tap made with the
            // headset off must leave the app in that state.
            var off = app.Run("hold Back 0.1", "hold Back 0.1", "headset off", "hold PrimaryTouchpad 0.2", "show");
            // HMD.Mounted is read between off and on, so it reflects the headset-off command
            // itself.
            var mountedWhileOff = HMD.Mounted;
            var on = app.Run("headset on", "show");

            Assert.Contains("view turned: yaw 40", turned);
            Assert.StartsWith("state: ReorientingByButton", off);
            Assert.False(mountedWhileOff);
            // With no "view turned" line after headset on, the tap made while off turned nothing,
            // and putting the headset back on recentres rather than applying a turn.
            Assert.DoesNotContain("view turned", on);
        }

        [Fact]
        public void APanStartedWhileTheCursorIsHiddenShowsThePanCursor()
        {
            string pan;
            using (var app = new App())
            {
                // Sets triggers straight on the cursor's animator, without any scripted input, so
                // only the animator's handling of Hidden followed by DragZoom is under test.
                var cursor = UnityEngine.Object.FindObjectOfType<CursorController>().GetComponentInChildren<Solutions.CustomAnimator.CustomAnimator>();
                cursor.SetTrigger("Hidden");
                cursor.SetTrigger("DragZoom");
                pan = app.Run("show");
            }

            Assert.Contains("CursorController/Animator/Dot [sprite cursor_grab]", pan);
        }

        [Fact]
        public void AToastTextWithTwoCountsNumbersItsPlaceholdersInTurn()
        {
            // Each %d becomes the next numbered placeholder in turn: the first is {0} and the
            // second is {1}. The passed counts 3 and 7 are not substituted into the text.
            Assert.Equal("{0} of {1}", new AndroidStringConverter().Converter(new[] { 3, 7 }, "%d of %d"));
        }

        [Fact]
        public void TakingTheHeadsetOffPausesAsOftenAfterAnEarlierRunAsInIt()
        {
            var dir = TempDir();
            // The log path is static, so it is saved here and restored in the finally for the
            // other tests.
            var previous = GSIMUtils.LogPath;
            GSIMUtils.LogPath = Path.Combine(dir, "gsim.log");
            // Runs one whole app session with a single headset off/on, then counts the log lines
            // coded SGRT. The log is deleted afterwards so the second run counts only its own
            // lines.
            int Paused()
            {
                using var app = new App();
                app.Run("wait 1", "headset off", "headset on");
                var log = File.ReadAllLines(GSIMUtils.LogPath);
                File.Delete(GSIMUtils.LogPath);
                return log.Count(l => l.Contains("\"code\":\"SGRT\""));
            }
            int first, second;
            try
            {
                (first, second) = (Paused(), Paused());
            }
            finally
            {
                GSIMUtils.LogPath = previous;
                Directory.Delete(dir, true);
            }

            // Equal counts show that nothing left over from the first session adds pauses to the
            // second.
            Assert.Equal(first, second);
        }

        [Fact]
        public void PointingAndClickingGiveCursorStatesSoundsAndGridWarnings()
        {
            // An empty folder serves as the recommended catalogue, and the current root is saved
            // so the finally can restore it.
            var (catalogue, previous) = (TempDir(), RecommendedSideListProvider.CatalogRoot);
            string hover, grid;
            try
            {
                // A "Type.Field=value" argument sets that static before the app starts, here
                // pointing the catalogue at the empty folder.
                using var app = new App("RecommendedSideListProvider.CatalogRoot=" + catalogue);
                hover = app.Run("wait 3", "hover Container/HomeController/HomeView/Tabs/Pictures", "show");
                // With nothing in the catalogue, the Recommended tab's grid shows its "No items"
                // warning. The click also yields the dot cursor and the click sound.
                grid = app.Run("click Container/HomeController/HomeView/Tabs/Recommended", "wait 2", "show", "back");
            }
            finally
            {
                RecommendedSideListProvider.CatalogRoot = previous;
                // Deleted without recursion, which succeeds only while the folder is still empty.
                Directory.Delete(catalogue);
            }

            Assert.Contains("CursorController/Animator/Dot [sprite cursor_hover]", hover);
            Assert.Contains("SoundController [sound hover, 1 played]", hover);
            Assert.Contains("CursorController/Animator/Dot [sprite cursor_dot]", grid);
            Assert.Contains("SoundController [sound click", grid);
            Assert.Contains("GridWarning/WarningLabel \"No items\"", grid);
        }

        [Fact]
        public void TheDevicesTextsShowAndAMissingKeyShowsItsName()
        {
            var dir = TempDir();
            var strings = Path.Combine(dir, "strings.xml");
            // The strings file defines only app_name. Every other key is missing, which lets the
            // test see how a missing key is displayed.
            File.WriteAllText(strings, "<resources><string name=\"app_name\">Galerie VR</string></resources>");
            string home, moreInfo;
            try
            {
                // The strings path is passed as a startup argument. The finally resets it to null
                // rather than to a saved value.
                using var app = new App("UnityPlayerActivity.StringsPath=" + strings);
                home = app.Run("wait 3", "show");
                moreInfo = app.Run("click Container/HomeController/HomeView/Tabs/MoreInfo", "show", "back");
            }
            finally
            {
                UnityPlayerActivity.StringsPath = null;
                Directory.Delete(dir, true);
            }

            Assert.Contains("\"Galerie VR\"", home);
            // A key absent from strings.xml shows as its name between colons, here ":home:".
            Assert.Contains("BackUIController/View/Text \":home:\"", moreInfo);
        }

        [Fact]
        public void EventsTheJobsSendReachTheAnalyticsLog()
        {
            var dir = TempDir();
            var previous = GSIMUtils.LogPath;
            GSIMUtils.LogPath = Path.Combine(dir, "gsim.log");
            string[] log;
            try
            {
                using var app = new App();
                // The first headset off/on records a short pause. Opening MoreInfo is the action
                // whose HELP event the log must contain.
                app.Run("wait 3", "headset off", "headset on", "click Container/HomeController/HomeView/Tabs/MoreInfo");
                // With time running 20×, the 3.1 s wait covers about 62 s of game time. The
                // session measured at the next headset off therefore falls in the "1min to 5min"
                // bucket that the last log line is checked for.
                Time.timeScale = 20f;
                app.Run("wait 3.1");
                Time.timeScale = 1f;
                app.Run("headset off", "headset on", "back");
                log = File.ReadAllLines(GSIMUtils.LogPath);
            }
            finally
            {
                (GSIMUtils.LogPath, Time.timeScale) = (previous, 1f);
                Directory.Delete(dir, true);
            }

            Assert.Contains(log, l => l.Contains("\"code\":\"HELP\""));
            Assert.Contains("\"code\":\"SGRT\",\"extra\":\"1min to 5min\"", log[log.Length - 1]);
        }

        [Fact]
        public void ADebugBuildShowsTheVersionAndTheTestPanelThatMountsASimulatedUsbStick()
        {
            string plain;
            // A run without debug mode gives the baseline in which neither DebugVersion nor
            // TestController may appear.
            using (var app = new App()) plain = app.Run("wait 3", "show");
            string debug;
            bool mounted;
            try
            {
                using var app = new App("MediaController.DebugMode=true");
                debug = app.Run("wait 3", "click TestController/TestPanel/TestButton", "click TestController/SideCanvas/TestToggleOTGMount", "show");
                // The static is read while the simulated stick is still mounted. The next click
                // unmounts it so later tests don't inherit it.
                mounted = OTGService.otgConnected;
                app.Run("click TestController/SideCanvas/TestToggleOTGMount");
            }
            finally
            {
                MediaController.DebugMode = false;
            }
            Assert.Contains("DebugVersion/Txt \"1.0\"", debug);
            Assert.Contains("TestController/SideCanvas/TestToggleOTGMount [on]", debug);
            Assert.True(mounted);
            Assert.DoesNotContain("DebugVersion", plain);
            Assert.DoesNotContain("TestController", plain);
        }

        [Fact]
        public void TheTweakSceneFillsBothGridsAlikeSwitchesThePointerAndShowsItsSlidersAndTheLog()
        {
            // Collects, in dump order, the number shown in each Image(Clone) tile under the given
            // area. Comparing two of these arrays therefore compares order as well as content.
            string[] Grid(string shown, string area) => Regex.Matches(shown, "/" + area + @"/Image\(Clone\)/Text ""(\d+)""").Select(m => m.Groups[1].Value).ToArray();
            // The first scene is read when App starts, so it is set before construction and put
            // back to LoadingScene in the finally.
            Host.Program.FirstScene = "UITweaks";
            try
            {
                using var app = new App();
                var first = app.Run("show");
                // Dragging the amount slider 100 units raises the amount from 100 to 200. Reset
                // then refills both grids at that size.
                var more = app.Run("drag UITweaks/SearchabilityTab/AmountSlider 100 0", "click UITweaks/SearchabilityTab/ResetButton", "show");
                // A second Reset refills the grids again. The assertions check that the tweaked
                // grid's order changes while both grids stay alike.
                var again = app.Run("click UITweaks/SearchabilityTab/ResetButton", "show");
                var plain = app.Run("hover UITweaks/SearchabilityTab/NonTweakedArea", "show");
                var tweaked = app.Run("hover UITweaks/SearchabilityTab/TweakedArea", "show");
                // Hovering the timeline's centre shows 00:30:00. Dragging it 150 units sets
                // 00:45:00, and a 37-unit drag moves the value slider to 0.5925.
                var sliders = app.Run("hover UITweaks/Timeline", "drag UITweaks/Timeline 150 0", "drag UITweaks/ValueSlider 37 0", "show");
                VLog.Log("first");
                // The second entry carries the extra argument true. The assertion below checks
                // only that the first two entries are shown joined by " / ".
                VLog.Log("second", true);
                VLog.DelayOverride(1f);
                VLog.Log("held back");
                var log = app.Run("show");

                Assert.Contains("UITweaks/SearchabilityTab/AmountText \"100\"", first);
                Assert.Contains("UITweaks/ValueSlider/Text \"0.0000\"", first);
                // Sorting the tweaked grid's numbers must give exactly 1 to 100, so each number
                // appears once.
                Assert.Equal(Enumerable.Range(1, 100).Select(n => n.ToString()), Grid(first, "TweakedArea").OrderBy(int.Parse));
                Assert.Equal(Grid(first, "TweakedArea"), Grid(first, "NonTweakedArea"));
                Assert.Contains("UITweaks/SearchabilityTab/AmountText \"200\"", more);
                Assert.Equal(200, Grid(more, "NonTweakedArea").Distinct().Count());
                Assert.Equal(Grid(again, "TweakedArea"), Grid(again, "NonTweakedArea"));
                Assert.NotEqual(Grid(more, "TweakedArea"), Grid(again, "TweakedArea"));
                Assert.Contains("pointer smoothing off, aim assist off", plain);
                Assert.Contains("pointer smoothing on, aim assist on", tweaked);
                Assert.Contains("UITweaks/Timeline/HoverPosition \"00:30:00\"", sliders);
                Assert.Contains("UITweaks/Timeline/ActualPosition \"00:45:00\"", sliders);
                Assert.Contains("UITweaks/ValueSlider/Text \"0.5925\"", sliders);
                Assert.Contains("UITweaks/VLog \"first / second\"", log);
            }
            finally
            {
                Host.Program.FirstScene = "LoadingScene";
            }
        }

        [Fact]
        public void TheTweakTimelineRunningRightToLeftShowsTheHoveredTimeFromItsRightEnd()
        {
            Host.Program.FirstScene = "UITweaks";
            try
            {
                using var app = new App();
                // Changes are made to the live scene object after the app has started, so they
                // apply from the next frame.
                var timeline = Host.Program.Find("UITweaks/Timeline");
                timeline.GetComponent<UnityEngine.UI.Slider>().direction = UnityEngine.UI.Slider.Direction.RightToLeft;
                // The pointer, at the screen's centre, falls a quarter of the way in from its left end.
                timeline.transform.position += new Vector3(150f, 0f, 0f);
                // The pointer sits a quarter of the way in from the left, which is three quarters
                // from the right end. Over the hour that the centre reading of 00:30:00 implies,
                // that gives 00:45:00.
                var hovered = app.Run("hover UITweaks/Timeline", "show");

                Assert.Contains("UITweaks/Timeline/HoverPosition \"00:45:00\"", hovered);
            }
            finally
            {
                Host.Program.FirstScene = "LoadingScene";
            }
        }

        [Fact]
        public void JavaPlaceholdersBecomeNetOnes()
        {
            // %s becomes {0}, and %N$s becomes {N-1}, so the repeated %2$s maps to {1} both times.
            // %% is left untouched, and text without placeholders passes through as is.
            Assert.Equal("{0} photos", AndroidPlatform.ParseStringFormat("%s photos"));
            Assert.Equal("{1}, {0} and {1}", AndroidPlatform.ParseStringFormat("%2$s, %1$s and %2$s"));
            Assert.Equal("100%% of {0}", AndroidPlatform.ParseStringFormat("100%% of %1$s"));
            Assert.Equal("No items", AndroidPlatform.ParseStringFormat("No items"));
        }

        [Fact]
        public void ATextListsSizeIsItsNumberOfStringsAndASmallerSizeDropsTheLast()
        {
            var keys = ScriptableObject.CreateInstance<Solutions.i18n.KeyList>();
            keys.AddString("Start");
            keys.AddString("Stop");
            // Size equals the number of added strings. Setting it lower cuts strings from the end,
            // so Stop is dropped and Start stays.
            var size = keys.Size;
            keys.Size = 1;

            Assert.Equal(2, size);
            Assert.Equal(new[] { "Start" }, keys.Strings);
        }

        [Fact]
        public void DoubleBackReorientsOnlyOutsideThe360Modes()
        {
            var decision = ScriptableObject.CreateInstance<ReorientByDoubleBackDecision>();
            // ClickedTwice is a static flag that the decision reads; it is set by hand here in
            // place of a real double back.
            Back.ClickedTwice = true;
            Viewer.CurrentViewMode = ViewMode.Normal360;
            // In Normal360 the decision declines and leaves the flag set for whatever reads it
            // next.
            Assert.False(decision.Decide(null));
            Assert.True(Back.ClickedTwice);

            Viewer.CurrentViewMode = ViewMode.Normal2D;
            // Outside the 360 modes the decision accepts and uses up the flag, so an immediate
            // second call returns false.
            Assert.True(decision.Decide(null));
            Assert.False(decision.Decide(null));
            Viewer.CurrentViewMode = ViewMode.None;
        }

        [Fact]
        public void TheReorientMessageNeedsALookPastTheThresholdOrTheImagesEdge()
        {
            var camera = new GameObject("MainCamera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            var container = new GameObject("Container");
            var controller = new GameObject("Controller").AddComponent<ReorientStateController>();
            controller.ReorientController = new GameObject("Reorient").AddComponent<ReorientController>();
            controller.ReorientController.transform.SetParent(container.transform);
            var decision = ScriptableObject.CreateInstance<ShowReorientMessageDecision>();
            // The private threshold is set to 60° through reflection, which fixes the yaw at which
            // the message appears.
            typeof(ShowReorientMessageDecision).GetField("_angleThreshold", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(decision, 60f);
            // Smoothing is off so the pointer matches the camera within the single frame each
            // check steps.
            Solutions.VRBasics.Scripts.SmoothPointer.DisableSmoothness = true;

            bool LookingAt(float yaw, float pitch = 0f)
            {
                // Only the camera turns. One 1/60 s engine step lets the scene read the new
                // rotation before the decision is asked.
                camera.transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
                EngineLoop.Step(1f / 60f);
                return decision.Decide(controller);
            }

            try
            {
                // 50° is under the 60° threshold and -70° is past it.
                Assert.False(LookingAt(50));
                Assert.True(LookingAt(-70));
                // Turning the container to -40° makes a -70° look only 30° away from it, so the
                // message is not shown.
                container.transform.rotation = Quaternion.Euler(0, -40, 0);
                Assert.False(LookingAt(-70));
                container.transform.rotation = Quaternion.identity;
                Viewer.CurrentViewMode = ViewMode.Normal360;
                Assert.False(LookingAt(120));

                Viewer.CurrentViewMode = ViewMode.Panorama;
                // In Panorama mode the texture size sets where the image's edge lies. With 2400 by
                // 1200, a 100° yaw still counts as on the image, while 120° and an 80° pitch are
                // past its edge.
                Viewer.TextureSize = new Vector2(2400, 1200);
                Assert.False(LookingAt(100));
                Assert.True(LookingAt(120));
                Assert.True(LookingAt(0, 80));
            }
            finally
            {
                (Viewer.CurrentViewMode, Viewer.TextureSize) = (ViewMode.None, Vector2.zero);
                Solutions.VRBasics.Scripts.SmoothPointer.DisableSmoothness = false;
                foreach (var go in new[] { camera.gameObject, container, controller.gameObject }) UnityEngine.Object.DestroyImmediate(go);
            }
        }

        [Fact]
        public void TheRepositionMessageAsksForATapAndHold()
        {
            var message = new GameObject("ReorientMessage").AddComponent<ReorientMessageController>();
            var text = new GameObject("Text").AddComponent<UnityEngine.UI.Text>();
            text.transform.SetParent(message.transform, false);
            // PopulateOnInspector finds the child Text, which is why the child is parented before
            // this call.
            message.PopulateOnInspector();

            message.SetRepositionMessageActive(true);
            Assert.Equal("Tap and hold to reorient the view", text.text);
            UnityEngine.Object.DestroyImmediate(message.gameObject);
        }
    }
}
