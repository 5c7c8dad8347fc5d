/*
 * Builds real picture files in a fresh album under the media store, drives the running app through
 * scripted input, and checks the dumped screen text, saved preferences and live scene objects for
 * the viewer's flipping, menu, view modes, rotation, brightness, filters, slideshow and zoom. Each
 * test calls Pictures to write the album, then Open to reach the viewer from the home screen, and
 * then feeds App.Run command lines whose "show" output is searched with Tile and asserts. A few
 * tests instead build single components in isolation and call them directly. Shared static state
 * and preferences are cleared in the constructor, in Dispose or in a finally block so tests do not
 * leak into each other.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using AndroidDevice.Internal;
using com.quavilor.androidvrframework.imagefilter.manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using File = System.IO.File;
using Object = UnityEngine.Object;

namespace GalleryTests
{
    /// <summary>The viewer (J21–J27), on pictures made in an album of their own (named to be listed first).</summary>
    public class ViewerTests : IDisposable
    {
        /// <summary>
        /// Path prefix of the viewer menu in the screen dump; with the trailing slash trimmed it
        /// names the menu view itself, which tests hover.
        /// </summary>
        private const string Menu = "Container/MenuController/View/";
        /// <summary>
        /// Each test instance gets its own album: eight hex digits from a new GUID keep runs apart,
        /// and Dispose deletes this folder and its "-alone" sibling.
        /// </summary>
        private readonly string _dir = Path.Combine(MediaStore.StorageRoot, "DCIM", "!viewer-" + Guid.NewGuid().ToString("N").Substring(0, 8));

        /// <summary>
        /// Clears the saved sort field and order, so a choice saved earlier cannot reorder the
        /// album away from the newest-first order Pictures sets up.
        /// </summary>
        public ViewerTests()
        {
            PlayerPrefs.DeleteKey("SortByKey");
            PlayerPrefs.DeleteKey("OrderKey");
        }

        /// <summary>
        /// Undoes what tests may leave behind across runs, including the "-alone" album that only
        /// the slideshow test creates.
        /// </summary>
        public void Dispose()
        {
            foreach (var dir in new[] { _dir, _dir + "-alone" }) if (Directory.Exists(dir)) Directory.Delete(dir, true);
            PlayerPrefs.DeleteKey("Brightness");
            // The swipe handler is a static delegate, so it is reset here to keep one test's app
            // from reacting to the next test's swipes.
            Solutions.InputManager.Scripts.InputManager.OnSwipe = null;
        }

        [Fact]
        public void J21_ATileOpensTheViewerSwipesFlipAClickTogglesTheMenuAndBackReturns()
        {
            Pictures(("a_one.png", 80, 60), ("b_two.png", 60, 90), ("c_broken.png", 0, 0));
            using var app = new App();
            // Removing the key makes the one-time intro overlay appear on this first open.
            PlayerPrefs.DeleteKey("ViewerIntro");
            var intro = Open(app, "a_one.png");
            var next = app.Run("wait 5", "swipe left", "show");
            // The zero-sized entry is written as a truncated file, so the viewer shows the
            // corrupted icon and no menu.
            var broken = app.Run("swipe left", "show");
            // A third swipe from the last picture wraps to a_one; one click then hides the menu,
            // and the next run's click shows it again with a_one's name.
            var hidden = app.Run("swipe left", "press PrimaryIndexTrigger", "release PrimaryIndexTrigger", "wait 0.5", "show");
            var shown = app.Run("press PrimaryIndexTrigger", "release PrimaryIndexTrigger", "wait 0.5", "show");
            var grid = app.Run("back", "show");

            Assert.StartsWith("state: ViewerIntro", intro);
            Assert.Contains("Image [image 80x60]", intro);
            Assert.Contains("ViewerIntro/Text \"Swipe left", intro);
            Assert.Contains(Menu + "FileName \"b_two.png\"", next);
            Assert.Contains("Image [image 60x90]", next);
            Assert.Contains("CorruptedIcon [sprite corrupted_image]", broken);
            Assert.DoesNotContain(Menu, broken);
            Assert.DoesNotContain(Menu, hidden);
            Assert.Contains(Menu + "FileName \"a_one.png\"", shown);
            Assert.StartsWith("state: Grid", grid);
            Assert.Contains(": a_one.png 80x60]", grid);
        }

        [Fact]
        public void J21_HoldingTheGamepadsStickRightFlipsToTheNextPictureOnly()
        {
            Pictures(("a_one.png", 80, 60), ("b_two.png", 60, 90), ("c_three.png", 70, 70));
            using var app = new App();
            Open(app, "a_one.png");
            // The stick is held for half a second, yet the flip lands on b_two and not c_three, so
            // holding must not repeat.
            var held = app.Run("controller Gamepad", "hold PrimaryThumbstickRight 0.5", "wait 1", "show");

            Assert.Contains(Menu + "FileName \"b_two.png\"", held);
        }

        [Fact]
        public void J21_TheMenuStaysUpWhileThePointerMovesFromItOntoOneOfItsButtons()
        {
            Pictures(("a_one.png", 80, 60));
            using var app = new App();
            Open(app, "a_one.png");
            // After moving from the menu body onto its rotate button and waiting eight seconds,
            // the menu must still be listed.
            var onButton = app.Run("hover " + Menu.TrimEnd('/'), "hover " + Menu + "RotateButton", "wait 8", "show");

            Assert.Contains(Menu + "RotateButton (button)", onButton);
        }

        [Fact]
        public void J22_A360PictureHasAngleThumbsAndAChosenModeIsKeptWithPerEyeCamerasFor3D()
        {
            var room = Pictures(("room_360.png", 64, 32))[0];
            using var app = new App();
            var sphere = Open(app, "room_360.png");
            // Picking the fourth angle thumb (index 3) must leave the picture yawed to 180
            // degrees, read straight from the transform.
            app.Run("click " + Menu + "Thumbs360NormalParent/Thumbs360/Thumb 3");
            var turned = Object.FindObjectOfType<Viewer2DController>().transform.localEulerAngles.y;
            var modes = app.Run("click " + Menu + "ViewModeButton", "wait 1", "click Container/ViewModeController/View/SideBySide3D", "show");
            var menu = app.Run("click Container/ViewModeController/View/Close", "wait 1", "show");
            // A click after the mode list closes, so the mode checked below must survive it.
            app.Run("press PrimaryIndexTrigger", "release PrimaryIndexTrigger", "wait 0.5");

            Assert.Equal(VRGallery.ViewMode.SideBySide3D, Viewer.CurrentViewMode);
            Assert.Contains("Thumbs360/Thumb 1 [image 300x150] (button, disabled)", sphere);
            Assert.Equal(180f, turned);
            Assert.Contains("ViewModeController/View/SideBySide3D (button, disabled)", modes);
            Assert.DoesNotContain("Thumbs360", menu);
            // The chosen mode is saved under the picture's full path plus "_viewmode".
            Assert.Equal((int)VRGallery.ViewMode.SideBySide3D, PlayerPrefs.GetInt(room + "_viewmode"));
            Assert.True(Object.FindObjectOfType<OVRCameraRig>().usePerEyeCameras);
        }

        [Fact]
        public void J23_RotateTurnsThePictureAQuarterAndTheTurnIsKeptPerFile()
        {
            var one = Pictures(("a_one.png", 80, 60), ("b_two.png", 80, 60))[0];
            using var app = new App();
            Open(app, "a_one.png");
            // Swiping away and back shows that the quarter turn is reloaded for that file, not
            // held only in the view.
            var turned = app.Run("click " + Menu + "RotateButton", "swipe left", "swipe right", "show");
            // Three more quarter turns bring it to a full turn, which is stored as 0.
            var back = app.Run("click " + Menu + "RotateButton", "click " + Menu + "RotateButton", "click " + Menu + "RotateButton", "show");

            Assert.Contains("Image [image 80x60] [turned 90°]", turned);
            // Line endings are normalised, and the trailing newline proves no "turned" marker
            // follows the size.
            Assert.Contains("Image [image 80x60]\n", back.Replace("\r", ""));
            // The -1 default tells a stored 0 apart from a missing key.
            Assert.Equal(0, PlayerPrefs.GetInt(one + "_rotation", -1));
        }

        [Fact]
        public void J24_TheBrightnessMenuSetsTheSkyboxAndKeepsTheValue()
        {
            Pictures(("one.png", 80, 60));
            PlayerPrefs.DeleteKey("Brightness");
            using var app = new App();
            Open(app, "one.png");
            // Two presses of the up button from a cleared key must reach 0.2 on the slider, the
            // skybox shader and the saved value.
            var menu = app.Run("click " + Menu + "BrightnessButton", "click " + Menu + "BrightnessMenuLayoutGroup/BrightnessUpButton",
                "click " + Menu + "BrightnessMenuLayoutGroup/BrightnessUpButton", "show");
            var skybox = Object.FindObjectOfType<SkyboxController>().GetComponentInChildren<Renderer>().material.GetFloat("_Brightness");
            var closed = app.Run("click " + Menu + "BrightnessButton", "show");

            Assert.StartsWith("state: BrightnessMenu", menu);
            Assert.Contains("BrightnessSlider [slider 0.2]", menu);
            Assert.Equal(0.2f, skybox, 3);
            Assert.Equal(0.2f, PlayerPrefs.GetFloat("Brightness"), 3);
            Assert.StartsWith("state: Viewer", closed);
            Assert.DoesNotContain("BrightnessSlider", closed);
        }

        [Fact]
        public void J25_AFilterFromTheStripIsAppliedToThePicture()
        {
            // The filter store is keyed by the media id as text, so the id is looked up from the
            // written file.
            var id = MediaStore.IdOf(Pictures(("one.png", 80, 60))[0]).ToString();
            using var app = new App();
            Open(app, "one.png");
            var strip = app.Run("click " + Menu + "FilterModeButton", "wait 2", "show");
            // Tile turns the line holding the "Sepia" label into that item's path, so the click
            // does not depend on the strip's order.
            var applied = app.Run("click " + Tile(strip, "\"Sepia\""), "wait 1", "show");
            var closed = app.Run("click Container/HorizontalListController/View/Close", "wait 1", "show");

            Assert.StartsWith("state: MediaFilterList", strip);
            Assert.Contains("Item0 (button, disabled)", strip);
            Assert.Contains(Tile(strip, "\"Sepia\"") + "/Container/Image [image ", strip);
            Assert.StartsWith("state: MediaFilterList", applied);
            Assert.Contains(Tile(strip, "\"Sepia\"") + " (button, disabled)", applied);
            // Sepia's filter value is 2 here; the next lines reset it to 0 because the shared
            // filter store outlives the test.
            Assert.Equal(2, ImageFilterManager.Shared.get(id));
            Assert.StartsWith("state: Viewer", closed);
            ImageFilterManager.Shared.put(id, 0);
        }

        [Fact]
        public void J26_ASlideshowShowsEachPictureThreeSecondsAndLoopsButNotForOnePicture()
        {
            Pictures(("a_one.png", 80, 60), ("b_two.png", 80, 60), ("c_three.png", 80, 60));
            // A second album holding one picture checks that a slideshow is not offered for a
            // single picture.
            Png(Path.Combine(_dir + "-alone", "alone.png"), 80, 60);
            using var app = new App();
            Open(app, "a_one.png");
            var started = app.Run("click " + Menu + "SlideshowButton", "show");
            var slide = app.Run("wait 3", "show");
            // Prefixing the run output only forces each three-second wait to happen before the
            // name is read; the exact names asserted show a run without "show" adds no text. Since
            // slide already waited once, the names go b_two, c_three, then a_one after looping.
            var names = Enumerable.Range(0, 3).Select(i => (i == 0 ? "" : app.Run("wait 3")) + Viewer.CurrentFile.DisplayName).ToArray();
            // Pausing on a_one and waiting four seconds, longer than one slide, must leave a_one
            // showing.
            var paused = app.Run("click " + Menu + "PlayButton", "wait 4") + Viewer.CurrentFile.DisplayName;
            var stopped = app.Run("back", "show");
            // The first back stops the slideshow, and the second returns to the album list.
            var albums = app.Run("back", "wait 3", "show");
            // An album tile's label is its folder name followed by an opening parenthesis, as Open
            // also relies on, so "-alone(" picks the single-picture album.
            var album = app.Run("click " + Tile(albums, "-alone(1)\""), "wait 3", "show");
            var alone = app.Run("click " + Tile(album, ": alone.png"), "wait 1", "show");

            Assert.StartsWith("state: Slideshow", started);
            Assert.Contains(Menu + "PlayButton (button)", started);
            Assert.Equal(new[] { "b_two.png", "c_three.png", "a_one.png" }, names);
            Assert.Contains(Menu + "PlayButton/Icon [sprite Pause]", slide);
            Assert.Equal("a_one.png", paused);
            Assert.StartsWith("state: Viewer", stopped);
            Assert.Contains(Menu + "SlideshowButton (button, disabled)", alone);
        }

        [Fact]
        public void J27_ADoubleTapZoomsAFlatPictureAHeldClickPansAndADragZoomsBackButA360PictureDoesNotZoom()
        {
            Pictures(("a_one.png", 80, 60), ("b_room_360.png", 64, 32));
            using var app = new App();
            Open(app, "a_one.png");
            // A double tap while hovering the menu must not zoom: the state stays Viewer.
            var onMenu = app.Run("hover " + Menu.TrimEnd('/'), "wait 6", "press PrimaryIndexTrigger", "release PrimaryIndexTrigger", "press PrimaryIndexTrigger", "release PrimaryIndexTrigger", "show");
            var zooming = app.Run("hover Container/ViewerController/View/Canvas", "wait 6", "press PrimaryIndexTrigger", "release PrimaryIndexTrigger", "press PrimaryIndexTrigger", "release PrimaryIndexTrigger", "show");
            // Concatenating the zoom amount both sequences the read after the wait and turns the
            // float into the "2.5" compared below.
            var zoomed = app.Run("wait 1") + Zoom.ZoomAmount;
            // Holding the touchpad for 1.6 seconds enters the Pan state.
            var pan = app.Run("press PrimaryTouchpad", "wait 1.6", "show");
            app.Run("look 10 5", "release PrimaryTouchpad", "look 0 0");
            // Panning moves the parent of the 2D viewer, so a non-zero local position proves the
            // look movement was applied.
            var panned = Object.FindObjectOfType<Viewer2DController>().transform.parent.localPosition;
            // A downward stroke zooms back to 1.
            var unzoomed = app.Run("stroke 0.05 -1") + Zoom.ZoomAmount;
            // The next picture is a 360 one, and the same double tap must leave it unzoomed and
            // without a minimap.
            var sphere = app.Run("swipe left", "wait 6", "press PrimaryIndexTrigger", "release PrimaryIndexTrigger", "press PrimaryIndexTrigger", "release PrimaryIndexTrigger", "show");

            Assert.StartsWith("state: Viewer", onMenu);
            Assert.Contains(Menu + "FileName \"a_one.png\"", onMenu);
            Assert.StartsWith("state: Zoom", zooming);
            Assert.Contains("MinimapController/View/Map/Frame [sprite minimap_frame]", zooming);
            Assert.Equal("2.5", zoomed);
            Assert.StartsWith("state: Pan", pan);
            Assert.NotEqual(Vector3.zero, panned);
            Assert.Equal("1", unzoomed);
            Assert.StartsWith("state: Viewer", sphere);
            Assert.DoesNotContain("Minimap", sphere);
        }

        [Fact]
        public void TheViewModeIsTheSavedOneWhenValidElseTheKindOfPicture()
        {
            // Four cases in order: a valid saved mode, an out-of-range saved value (99), a name
            // containing "_360", and a picture five times wider than high.
            var files = Pictures(("a_saved.png", 80, 60), ("b_bad.png", 80, 60), ("c_room_360.png", 64, 32), ("d_wide.png", 150, 30));
            PlayerPrefs.SetInt(files[0] + "_viewmode", (int)VRGallery.ViewMode.TopBottom3D);
            PlayerPrefs.SetInt(files[1] + "_viewmode", 99);
            using var app = new App();
            Open(app, "a_saved.png");
            // Each later entry swipes once before reading, giving TopBottom3D from the save,
            // Normal2D as the fallback for the bad save, then the 360 and panorama kinds.
            var modes = Enumerable.Range(0, 4).Select(i => (i == 0 ? "" : app.Run("swipe left")) + Viewer.CurrentViewMode).ToArray();

            Assert.Equal(new[] { "TopBottom3D", "Normal2D", "Normal360", "Panorama" }, modes);
        }

        [Fact]
        public void AHalfSphereEndsItsRingsAtTheEdgeOfItsSweep()
        {
            var sphere = new GameObject("Sphere").AddComponent<ProceduralSphere>();
            sphere.filter = sphere.gameObject.AddComponent<MeshFilter>();
            (sphere.longitude, sphere.latitude, sphere.spherePercentage) = (4, 1, 0.5f);
            sphere.UpdateUV();
            var ring = sphere.filter.sharedMesh.vertices;
            Object.Destroy(sphere.gameObject);

            // With half a sweep the ring must stop on the far side, at x equal to minus the
            // radius, to one decimal place.
            Assert.Equal(-sphere.radius, ring[5].x, 1);
        }

        [Fact]
        public void ASphereSeenFromInsideHasItsNormalsPointingInward()
        {
            var sphere = new GameObject("Sphere").AddComponent<ProceduralSphere>();
            sphere.filter = sphere.gameObject.AddComponent<MeshFilter>();
            sphere.invertedNormals = true;
            sphere.UpdateUV();
            var mesh = sphere.filter.sharedMesh;
            Object.Destroy(sphere.gameObject);

            // Relative to the mesh origin, a negative dot of a normal with its vertex means that
            // normal faces inward.
            Assert.True(Vector3.Dot(mesh.normals[1], mesh.vertices[1]) < 0);
        }

        [Fact]
        public void ADoubleTapZoomStopsAtOneAndTwoAndAHalfTimes()
        {
            var stop = ScriptableObject.CreateInstance<StopZoomByDoubleTapDecision>();
            // The decision reads only the static zoom amount and direction here, which is why
            // Decide gets null.
            bool At(float amount, bool zoomingIn)
            {
                (Zoom.ZoomAmount, Zoom.IsZoomingIn) = (amount, zoomingIn);
                return stop.Decide(null);
            }

            // Zooming in stops at 2.5 and not before; zooming out stops at 1 and not at 1.1.
            Assert.False(At(2.4f, true));
            Assert.True(At(2.5f, true));
            Assert.False(At(1.1f, false));
            Assert.True(At(1f, false));
        }

        [Fact]
        public void TheSlideshowTimelineLoopsAtItsEndOrCompletesOnce()
        {
            var player = new SlideshowPlayer();
            player.SetLooping(true);
            // The 6 passed here acts as the timeline length, as the loop point below shows.
            player.Prepare(null, 0, 0, null, null, 6, 0);
            // 186 steps of 1/60 s make 3.1 s, hence the 3.05 to 3.15 range.
            for (int i = 0; i < 186; i++) Step(player);
            var atThree = player.GetCurrentTime();
            // 180 more steps reach 6.1 s, which loops back to about 0.1 s.
            for (int i = 0; i < 180; i++) Step(player);
            var looped = player.GetCurrentTime();
            int completed = 0;
            player.OnCompleted = () => completed++;
            player.SetLooping(false);
            // Six more seconds without looping pass the end, so OnCompleted fires and the time
            // stays under 6.
            for (int i = 0; i < 360; i++) Step(player);

            Assert.InRange(atThree, 3.05, 3.15);
            Assert.InRange(looped, 0, 0.15);
            Assert.True(completed > 0);
            Assert.True(player.GetCurrentTime() < 6);
        }

        [Fact]
        public void J22_AnotherModeChosenForASurroundPictureShownIn360IsTheModeApplied()
        {
            var holder = new GameObject("ViewModeController");
            // The holder stays inactive while fields are wired, since Unity delays Awake and
            // OnEnable until the object is activated.
            holder.SetActive(false);
            var controller = holder.AddComponent<ViewModeController>();
            var view = new GameObject("View").AddComponent<ViewModeView>();
            view.transform.SetParent(holder.transform);
            CustomButton Button(VRGallery.ViewMode mode) => new GameObject(mode.ToString()).AddComponent<CustomButton>();
            var flat = Button(VRGallery.ViewMode.Normal2D);
            var sphere = Button(VRGallery.ViewMode.Normal360);
            view.modes = new[] { new ViewModeView.Mode { viewMode = VRGallery.ViewMode.Normal2D, button = flat }, new ViewModeView.Mode { viewMode = VRGallery.ViewMode.Normal360, button = sphere } };
            view.closeButton = new GameObject("Close").AddComponent<CustomButton>();
            controller.PopulateOnInspector();
            holder.SetActive(true);
            try
            {
                Viewer.CurrentFile = new Models.Content.File.TexturedFile.Media.Image.SurroundImage();
                Viewer.CurrentViewMode = VRGallery.ViewMode.Normal360;
                // For a surround picture shown in 360, choosing flat gives Normal2D, and choosing
                // 360 again gives SurroundShot instead of plain Normal360.
                flat.onClick.Invoke();
                Assert.Equal(VRGallery.ViewMode.Normal2D, Viewer.CurrentViewMode);
                sphere.onClick.Invoke();
                Assert.Equal(VRGallery.ViewMode.SurroundShot, Viewer.CurrentViewMode);
            }
            finally
            {
                (Viewer.CurrentFile, Viewer.CurrentViewMode, ViewerViewMode.ClickedViewMode) = (null, VRGallery.ViewMode.None, false);
                Object.Destroy(holder);
            }
        }

        private static void Step(SlideshowPlayer player)
        {
            // The engine clock advances one 60 Hz frame before Update, so the player reads the new
            // frame time.
            EngineLoop.Step(1f / 60f);
            player.Update();
        }

        /// <summary>The test's album opened, then the tile of the named file.</summary>
        private string Open(App app, string name)
        {
            // The album list is reached from the home screen's Album tab after the app has had
            // three seconds to start.
            var home = app.Run("wait 3", "click Container/HomeController/HomeView/Tabs/Album", "wait 2", "show");
            // The folder name followed by "(" picks this test's album tile.
            var grid = app.Run("click " + Tile(home, "\"" + Path.GetFileName(_dir) + "("), "wait 2", "show");
            // The ": " before and space after the name stop "one.png" from matching a tile such as
            // "a_one.png".
            return app.Run("click " + Tile(grid, ": " + name + " "), "wait 1", "show");
        }

        private static string Tile(string shown, string text)
        {
            // Takes the first dump line containing the text, or throws with the whole dump so a
            // failure shows what was on screen.
            var line = shown.Split('\n').FirstOrDefault(l => l.Contains(text)) ?? throw new Exception(text + " not in:\n" + shown);
            // The lazy match keeps the path up to the first "/Item" plus digits, so
            // "Container/X/View/Item3/Label ..." gives "Container/X/View/Item3"; with no such part
            // the result is empty.
            return Regex.Match(line, @"^.*?/Item\d+").Value;
        }

        /// <summary>PNGs in the album (0×0: a corrupt file), listed in this order: each a minute older than the one before.</summary>
        private string[] Pictures(params (string Name, int Width, int Height)[] files)
        {
            // Returns full paths in the order given, which tests use as keys for saved
            // preferences.
            return files.Select((f, i) =>
            {
                var path = Path.Combine(_dir, f.Name);
                if (f.Width > 0) Png(path, f.Width, f.Height);
                else File.WriteAllBytes(path, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
                // Entry i is set i minutes before a fixed base time, so the first is newest and
                // the third is two minutes older.
                File.SetLastWriteTime(path, new DateTime(2020, 1, 1, 12, 0, 0).AddMinutes(-i));
                return path;
            }).ToArray();
        }

        /// <summary>
        /// Writes a small valid image whose pixel rows are all zeros, with the header's width and
        /// height taken from the arguments.
        /// </summary>
        private static void Png(string path, int width, int height)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var raw = new MemoryStream();
            // Each row is one filter byte plus three bytes per pixel, so 80x60 gives 241*60 =
            // 14460 bytes. leaveOpen keeps raw usable, and disposing the compressor flushes its
            // tail before raw is read.
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true)) z.Write(new byte[(width * 3 + 1) * height]);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10 });
            // The five bytes after the size describe the pixel layout that the three bytes per
            // pixel above must match.
            Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(path, png.ToArray());
        }

        /// <summary>
        /// Each chunk is written as its data length, then type plus data, then a checksum over the
        /// type and data only.
        /// </summary>
        private static void Chunk(Stream png, string type, byte[] data)
        {
            var typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(BigEndian(data.Length));
            png.Write(typed);
            // Standard CRC-32, done bit by bit starting from all ones.
            uint crc = 0xFFFFFFFF;
            foreach (var b in typed)
            {
                crc ^= b;
                // Negating the low bit gives all ones or zero, so the polynomial is XORed in only
                // when the shifted-out bit was 1.
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            // The final inversion completes the CRC, and the cast lets the value go through
            // BigEndian unchanged bit for bit.
            png.Write(BigEndian((int)~crc));
        }

        private static byte[] BigEndian(int value)
        {
            // Most significant byte first; each byte cast keeps only the low eight bits of the
            // shifted value.
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
    }
}
