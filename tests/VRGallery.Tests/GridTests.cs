/*
 * Drives the gallery app through scripted input and checks the text it returns, using pictures,
 * catalogues and servers built on disk for each test. Each test builds its files with Album or
 * Folder, which record their directories for Dispose to delete, then runs an App and reads the
 * lines that `show` returns. Tile finds a tile's path in that text and Order reads the order of
 * tiles. The constructor and Dispose clear the stored sort keys, and Dispose also clears favorites
 * and static flags, so each test starts from the default sort. Lower-level tests build lists,
 * providers and loaders directly and step frames through Until, while Png and Jpeg write minimal
 * image files byte by byte so that sizes, dates and places are known exactly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.favorites;
using com.quavilor.vrgallery.mediaprovider.recommended;
using Platforms.Android.Providers;
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.ContentManaging.TextureLoader;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using File = System.IO.File;
using Object = UnityEngine.Object;

namespace GalleryTests
{
    /// <summary>Home tabs, help, back/home/quit and grid browsing (J5–J12), on pictures made in a folder of their own.</summary>
    public class GridTests : IDisposable
    {
        /// <summary>
        /// Path prefix of the home tabs in the dump; a tab name is appended to it, e.g. Tabs +
        /// "Album".
        /// </summary>
        private const string Tabs = "Container/HomeController/HomeView/Tabs/";
        /// <summary>
        /// Scroll view of the main grid; tests drag it and hover its children /Viewport,
        /// /AutoScrollBottom and /Scrollbar Vertical, and click /GoToTopBegin.
        /// </summary>
        private const string Grid = "Container/MainListController/View/Scroll View";
        /// <summary>
        /// Sort button over the grid; clicking it opens the sort menu, and its /Text line appears
        /// only where sorting is offered.
        /// </summary>
        private const string Sort = "Container/MainListController/View/GridSubActionController/View/GridSubActionButton";
        /// <summary>
        /// Eight hex characters of a fresh GUID, put into every folder name so that paths, and the
        /// cache file names matched by pattern in the thumbnail test, differ from one test instance
        /// to another.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Every directory made by Folder or Album, deleted recursively by Dispose.
        /// </summary>
        private readonly List<string> _made = new List<string>();

        public GridTests()
        {
            // With no stored keys the grid falls back to its default sort, which J12 and the
            // provider test expect to be newest first.
            PlayerPrefs.DeleteKey("SortByKey");
            PlayerPrefs.DeleteKey("OrderKey");
        }

        public void Dispose()
        {
            // Both flags are static, so a value set in one test would otherwise still be set in
            // the next.
            GridList.ShowLoading = GridList.HideLoading = false;
            // Clears every favorite, including those set by the tests, so the Albums tab of the
            // next test starts with no Favorites entry.
            foreach (var path in FavoritesProvider.Paths) FavoritesProvider.setFavorite(path, false);
            // The recursive delete also removes the pictures and nested catalogue folders written
            // into each directory.
            foreach (var dir in _made) Directory.Delete(dir, true);
            // Resets the catalogue root that J05 and J08 point at a folder of their own.
            RecommendedSideListProvider.CatalogRoot = null;
            PlayerPrefs.DeleteKey("SortByKey");
            PlayerPrefs.DeleteKey("OrderKey");
            // The dynamic list test switches to offline, and this restores a connected state for
            // later tests.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        [Fact]
        public void J05_ATabHidesHomeAndShowsItsTitleListsAndHomeIcon()
        {
            // One picture gives the Pictures tab something to list. The catalogue folder stays
            // empty, which makes the Recommended tab show its warning.
            Album("j5", ("tile.png", 20, 20, 2030));
            using var app = new App("RecommendedSideListProvider.CatalogRoot=" + Folder("catalogue"));
            // The asserts read the text that Run returns, which starts with a state line followed
            // by one line per shown element.
            var pictures = app.Run("wait 3", "click " + Tabs + "Pictures", "wait 2", "show");
            // back returns home first, because the tabs are hidden while a grid is shown, as the
            // second assert checks.
            var empty = app.Run("back", "click " + Tabs + "Recommended", "wait 2", "show");

            Assert.StartsWith("state: Grid", pictures);
            Assert.DoesNotContain(Tabs, pictures);
            Assert.Contains("TabTitle \"Pictures\"", pictures);
            Assert.Contains("BackUIController/View/Icon [sprite HomeIcon]", pictures);
            Assert.Contains("Item0/TitleText \"All(", pictures);
            // Matches any tile image with its pixel size, whatever picture it is.
            Assert.Matches(@"Content/Item\d+/Container/Image \[image \d+x\d+: ", pictures);
            Assert.Contains("TabTitle \"Recommended\"", empty);
            Assert.Contains("MainListController/View/GridWarning/WarningLabel \"No items\"", empty);
        }

        [Fact]
        public void J06_HelpShowsOneTextPerTabAndBackClosesIt()
        {
            using var app = new App();
            var help = app.Run("wait 3", "click " + Tabs + "MoreInfo", "wait 1", "show");
            // OpenSourceButton is clicked twice in one Run; afterwards the asserts expect the
            // license text to be shown and the 3D text hidden.
            var licenses = app.Run("click Container/MoreInfoController/View/OpenSourceButton", "click Container/MoreInfoController/View/OpenSourceButton", "show");
            var home = app.Run("back", "wait 1", "show");
            // Reopening help is expected to select the 3D tab again, whichever tab was open when
            // help closed.
            var again = app.Run("click " + Tabs + "MoreInfo", "wait 1", "show");

            Assert.StartsWith("state: MoreInfo", help);
            Assert.Contains("MoreInfoController/View/Info3DGameObject/Text \"To watch 3D", help);
            Assert.DoesNotContain("OpenSourceGameObject", help);
            Assert.Contains("MoreInfoController/View/OpenSourceGameObject/Text \"This app uses open source", licenses);
            Assert.DoesNotContain("Info3DGameObject", licenses);
            Assert.StartsWith("state: Home", home);
            Assert.DoesNotContain("MoreInfoController", home);
            Assert.Contains("Info3DButton (button, selected)", again);
            Assert.Contains("Info3DGameObject/Text", again);
        }

        [Fact]
        public void J07_BackGoesHomeTheHomeIconTooAndBackAtHomeQuits()
        {
            using var app = new App();
            // Holding Back for half a second is expected not to leave the grid, unlike the short
            // press in the next Run.
            var held = app.Run("wait 3", "click " + Tabs + "Pictures", "wait 2", "hold Back 0.5", "wait 1", "show");
            var back = app.Run("back", "show");
            var icon = app.Run("click " + Tabs + "Album", "wait 2", "click Container/BackUIController/View/BackButton", "wait 1", "show");
            // Back pressed on the home screen is expected to request quitting, which the test
            // reads through Application.quitRequested.
            app.Run("back");

            Assert.StartsWith("state: Grid", held);
            Assert.StartsWith("state: Home", back);
            Assert.Contains("TabTitle \"VR Gallery\"", back);
            Assert.StartsWith("state: Home", icon);
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void J07_ClosingTheViewerShowsTheGridAtTheLastPictureViewed()
        {
            var album = Album("j7", Enumerable.Range(0, 40).Select(i => ("p" + i.ToString("00") + ".png", 10, 10, 2030)).ToArray());
            // Each picture is one hour older than the one before, so with newest first p00 is the
            // first tile and p35 is reached by 35 swipes from it.
            for (int i = 0; i < 40; i++) File.SetLastWriteTime(Path.Combine(album, "p" + i.ToString("00") + ".png"), new DateTime(2030, 1, 1).AddHours(-i));
            using var app = new App();
            var albums = app.Run("wait 3", "click " + Tabs + "Album", "wait 2", "show");
            // Finds the album tile by its folder name and its count of 40.
            var grid = app.Run("click " + Tile(albums, "\"" + Path.GetFileName(album) + "(40)\""), "wait 2", "show");
            app.Run("click " + Tile(grid, ": p00.png"), "wait 1");
            // Thirty-five left swipes from p00 end on p35, as the file name line confirms.
            var viewer = app.Run(Enumerable.Repeat("swipe left", 35).Append("show").ToArray());
            // Closing the viewer is expected to scroll the grid so that p35 is visible and p00,
            // thirty-five places earlier, is not.
            var back = app.Run("back", "wait 1", "show");

            Assert.Contains("Container/MenuController/View/FileName \"p35.png\"", viewer);
            Assert.StartsWith("state: Grid", back);
            Assert.Contains(": p35.png", back);
            Assert.DoesNotContain(": p00.png", back);
        }

        [Fact]
        public void J08_RecommendedGoesFromCategoriesToSubcategoriesAndBack()
        {
            // Nature holds one picture and one subfolder, which gives the count of 2 on its tile;
            // Empty has no files and is expected to show the warning.
            var catalogue = Folder("catalogue");
            Png(Path.Combine(catalogue, "Nature", "Mountains", "peak.png"), 40, 30, 2030);
            Png(Path.Combine(catalogue, "Nature", "sunset.png"), 30, 20, 2030);
            Directory.CreateDirectory(Path.Combine(catalogue, "Empty"));
            using var app = new App("RecommendedSideListProvider.CatalogRoot=" + catalogue);
            var categories = app.Run("wait 3", "click " + Tabs + "Recommended", "wait 2", "show");
            var nature = app.Run("click " + Tile(categories, "\"Nature(2)\""), "wait 2", "show");
            var mountains = app.Run("click " + Tile(nature, "\"Mountains\""), "wait 2", "show");
            // The < Back tile on the subcategory grid goes up to the parent category, whose grid
            // shows Mountains again.
            var backTile = app.Run("click " + Tile(mountains, "\"< Back\""), "wait 2", "show");
            var empty = app.Run("click " + Tile(backTile, "\"Empty\""), "wait 2", "show");

            Assert.Contains(": sunset.png 30x20]", nature);
            Assert.StartsWith("state: SubCategoryGrid", mountains);
            Assert.Contains("meta_textBottom \"Nature\"", mountains);
            Assert.Contains(": peak.png 40x30]", mountains);
            Assert.StartsWith("state: Grid", backTile);
            Assert.Contains("meta_textCenter \"Mountains\"", backTile);
            Assert.Contains("GridWarning/WarningLabel \"No items\"", empty);
        }

        [Fact]
        public void J09_PicturesOfAYearComeInDayGroupsWithTheirPlaceAndTheScrollBubble()
        {
            var album = Album("j9", ("june.png", 20, 20, 2441));
            // Set again because Album dates every picture March 1; June 2 puts this picture in a
            // day group of its own.
            File.SetLastWriteTime(Path.Combine(album, "june.png"), new DateTime(2441, 6, 2, 12, 0, 0));
            // A JPEG taken May 1 with a GPS place; the expected text shows the place with four
            // decimals, the precision that Jpeg stores.
            Jpeg(Path.Combine(album, "paris.jpg"), 60, 40, new DateTime(2441, 5, 1, 10, 0, 0), 48.8566, 2.3522);
            Jpeg(Path.Combine(album, "broken.jpg"), 60, 40, new DateTime(2441, 5, 1, 9, 0, 0), null, null);
            // Keeping only the first 40 bytes leaves a file that starts like a JPEG but cannot be
            // decoded, and it is expected to show the error icon.
            File.WriteAllBytes(Path.Combine(album, "broken.jpg"), File.ReadAllBytes(Path.Combine(album, "broken.jpg")).Take(40).ToArray());
            // Rewriting the bytes changed the write time, so it is set back to May 1.
            File.SetLastWriteTime(Path.Combine(album, "broken.jpg"), new DateTime(2441, 5, 1, 9, 0, 0));
            using var app = new App();
            var years = app.Run("wait 3", "click " + Tabs + "Pictures", "wait 2", "show");
            // Hovering the vertical scrollbar brings up the scroll bubble, whose Date and Location
            // lines are checked.
            var year = app.Run("click " + Tile(years, "\"2441("), "wait 2", "hover " + Grid + "/Scrollbar Vertical", "show");

            Assert.Contains("meta_textCenter \"Jun 2, 2441 / \"", year);
            Assert.Contains("meta_locationText \"May 1, 2441 / 48.8566° N, 2.3522° E\"", year);
            Assert.Contains(": paris.jpg 60x40]", year);
            Assert.Contains("Container/Icon [sprite PhotoErrorIcon]", year);
            Assert.Contains("Scrollbar Vertical/ScrollInfo/Line2/Date \"May 1, 2441\"", year);
            Assert.Contains("Scrollbar Vertical/ScrollInfo/Line2/Location \"May 2441\"", year);
        }

        [Fact]
        public void J10_AlbumsStartOnFavoritesWithSortAndOpenADeviceAlbum()
        {
            var album = Album("j10", ("kept.png", 30, 20, 2030), ("other.png", 20, 30, 2030));
            using var app = new App();
            var none = app.Run("wait 3", "click " + Tabs + "Album", "wait 2", "show");
            // Set between runs; going back and reopening the tab is expected to show the new
            // Favorites album first.
            FavoritesProvider.setFavorite(Path.Combine(album, "kept.png"), true);
            var favorites = app.Run("back", "click " + Tabs + "Album", "wait 2", "show");
            // The device album is expected to list both pictures, whether they are favorites or
            // not.
            var device = app.Run("click " + Tile(favorites, "\"" + Path.GetFileName(album) + "(2)\""), "wait 2", "show");

            Assert.Contains("GridWarning/WarningLabel \"No items\"", none);
            Assert.DoesNotContain("Sort by", none);
            Assert.Contains("Item0/TitleText \"Favorites(1)\"", favorites);
            Assert.Contains(": kept.png 30x20]", favorites);
            Assert.DoesNotContain("other.png", favorites);
            Assert.Contains(Sort + "/Text \"Sort by\"", favorites);
            Assert.Contains(": other.png 20x30]", device);
            Assert.Contains(": kept.png 30x20]", device);
        }

        [Fact]
        public void AnAtlasWithAPartialLastRowKeepsEveryTileInsideTheTexture()
        {
            using var app = new App();
            // The fifth pooled button of the main grid. SetupAtlas is called on it directly, and
            // its image's UV rect must lie above the middle of the texture and end below its top
            // edge.
            var button = (MainListButton)Object.FindObjectOfType<MainListController>().ScrollController.GetGalleryButtons()[4];
            button.SetupAtlas(4, 6);
            var uv = button.GetComponentInChildren<GridButtonImage>(true).GetUV();

            Assert.True(uv.y > 0.5f && uv.yMax < 1f, uv.ToString());
        }

        [Fact]
        public void J11_TheGridScrollsByWholeRowsHoverScrollsItsEdgeAndGoToTopReturns()
        {
            var album = Album("j11", Enumerable.Range(0, 40).Select(i => ("p" + i.ToString("00") + ".png", 10 + i, 10, 2030)).ToArray());
            // Write times rise by an hour per index, so with newest first p39 is the first tile
            // and p00 the last.
            for (int i = 0; i < 40; i++) File.SetLastWriteTime(Path.Combine(album, "p" + i.ToString("00") + ".png"), new DateTime(2030, 1, 1).AddHours(i));
            using var app = new App();
            var albums = app.Run("wait 3", "click " + Tabs + "Album", "wait 2", "show");
            // After a drag of -200 on y at the top, the first tile p39 is expected to stay in view
            // and the go-to-top control to stay hidden.
            var top = app.Run("click " + Tile(albums, "\"" + Path.GetFileName(album) + "(40)\""), "wait 2", "drag " + Grid + " 0 -200", "wait 1", "show");
            // After a drag of 60 the view is expected to start at a whole row: p39 gone and p31
            // shown, p08 shown and p07 not.
            var row = app.Run("drag " + Grid + " 0 60", "wait 2", "show");
            // Hovering the bottom edge for four seconds is expected to scroll to the end, where
            // p00, the oldest, lies; the pointer then moves onto the viewport.
            var end = app.Run("hover " + Grid + "/AutoScrollBottom", "wait 4", "hover " + Grid + "/Viewport", "show");
            // GoToTopBegin is expected to return to the first row, with p39 shown and p00 gone.
            var back = app.Run("click " + Grid + "/GoToTopBegin", "wait 1", "show");

            Assert.Contains(": p39.png", top);
            Assert.DoesNotContain(": p15.png", top);
            Assert.DoesNotContain("GoToTopBegin", top);
            Assert.DoesNotContain(": p39.png", row);
            Assert.Contains(": p31.png", row);
            Assert.Contains(": p08.png", row);
            Assert.DoesNotContain(": p07.png", row);
            Assert.Contains(": p00.png", end);
            Assert.Contains(": p39.png", back);
            Assert.DoesNotContain(": p00.png", back);
        }

        [Fact]
        public void J12_DoneSortsTheGridAndCancelKeepsTheOrder()
        {
            // The years 2031, 2030 and 2029 give time order b, c, a, the reverse of name order.
            var album = Album("j12", ("b.png", 10, 10, 2031), ("c.png", 10, 10, 2030), ("a.png", 10, 10, 2029));
            FavoritesProvider.setFavorite(Path.Combine(album, "a.png"), true);
            using var app = new App();
            var albums = app.Run("wait 3", "click " + Tabs + "Album", "wait 2", "show");
            var byTime = app.Run("click " + Tile(albums, "\"" + Path.GetFileName(album) + "(3)\""), "wait 2", "show");
            var menu = app.Run("click " + Sort, "wait 1", "show");
            // Name and ascending are chosen, then Done applies them to the grid.
            var byName = app.Run("click Container/SortByController/View/NameToggle", "click Container/SortByController/View/AscendingToggle", "click Container/SortByController/View/DoneButton", "wait 2", "show");
            // Size is toggled, but Cancel is expected to keep name order and leave SortByKey
            // unchanged.
            var cancelled = app.Run("click " + Sort, "wait 1", "click Container/SortByController/View/SizeToggle", "click Container/SortByController/View/CancelButton", "wait 2", "show");

            Assert.Equal("bca", Order(byTime, "a", "b", "c"));
            Assert.StartsWith("state: SortBy", menu);
            Assert.Contains("SortByController/View/TimeToggle (button, selected)", menu);
            Assert.Contains("SortByController/View/DescendingToggle (button, selected)", menu);
            Assert.Equal("abc", Order(byName, "a", "b", "c"));
            Assert.Equal((0, 0), (PlayerPrefs.GetInt("SortByKey"), PlayerPrefs.GetInt("OrderKey")));
            Assert.StartsWith("state: Grid", cancelled);
            Assert.Equal("abc", Order(cancelled, "a", "b", "c"));
            Assert.Equal(0, PlayerPrefs.GetInt("SortByKey"));
        }

        [Fact]
        public void ACroppedTitleStillReportsTheWidthOfItsWholeText()
        {
            var title = new GameObject("TitleText", typeof(RectTransform)).AddComponent<CustomText>();
            ((RectTransform)title.transform).sizeDelta = new Vector2(40, 20);
            title.ClampWithEllipsis = true;
            title.text = "Summer holidays at the lake";
            // Width of the whole text, taken before any layout pass crops it.
            float whole = title.preferredWidth;

            // The rebuild crops the text to the 40-wide rect and adds the ellipsis, yet
            // preferredWidth must still report the width taken before.
            title.Rebuild(CanvasUpdate.PreRender);
            Assert.EndsWith("...", title.text);
            Assert.Equal(whole, title.preferredWidth);
        }

        [Fact]
        public void APooledGridFromTheLowerLeftPlacesItsLastElementsInsideItsContent()
        {
            var holder = new GameObject("Scroll View", typeof(RectTransform));
            // Kept inactive while components are added and populated, then activated once the
            // children are in place.
            holder.SetActive(false);
            var scroll = holder.AddComponent<ScrollController>();
            var rect = holder.GetComponent<CustomScrollRect>();
            (rect.horizontal, rect.vertical) = (false, true);
            var content = new GameObject("Content", typeof(RectTransform));
            content.transform.SetParent(holder.transform, false);
            ((RectTransform)content.transform).sizeDelta = new Vector2(400, 0);
            var grid = content.AddComponent<PooledGridLayoutGroup>();
            // Twenty pooled items stand for forty elements, so element i is drawn by items[i %
            // 20]; for example, element 39 uses items[19].
            var items = Enumerable.Range(0, 20).Select(i => new GameObject("Item" + i, typeof(RectTransform)).GetComponent<RectTransform>()).ToArray();
            foreach (var item in items) item.SetParent(content.transform, false);
            scroll.PopulateOnInspector();
            grid.PopulateOnInspector();
            holder.SetActive(true);
            grid.OnEnableChild = null;
            grid.startCorner = PooledGridLayoutGroup.Corner.LowerLeft;
            grid.totalElements = 40;
            grid.CalculateLayoutInputHorizontal();
            grid.constraintCount = new Vector2(4, 3);

            // Scrolled to the end: elements 24 to 39, the last in the top row of the content.
            grid.UpdatePoolItems(new Vector2(0, 1));
            float height = ((RectTransform)content.transform).rect.height;
            // Element 39 is expected to have its centre half a cell below the top of the content,
            // that is, in the top row.
            Assert.Equal(-grid.cellSize.y / 2, items[39 % 20].anchoredPosition.y, 2);
            // Every element from 24 to 39 must lie between the top of the content (0) and its
            // bottom (-height).
            Assert.All(Enumerable.Range(24, 16), i => Assert.InRange(items[i % 20].anchoredPosition.y, -height, 0f));
        }

        [Fact]
        public void ASortableProviderAsksTheDeviceForTheStoredOrderElseNewestFirst()
        {
            var album = Album("sort", ("b.png", 10, 10, 2031), ("c.png", 10, 10, 2030), ("a.png", 10, 10, 2029));
            string Names()
            {
                // A new provider on each call, so each call sees the sort keys as they are stored
                // at that moment; the bucket id of the album's folder selects its pictures.
                var provider = new AndroidAlbumProvider(new VRGallery.Folder { BucketId = MediaStore.BucketIdOf(album) });
                provider.Init();
                provider.SetCallbackNames("nobody", "loaded", "more", "size");
                provider.RequestAllMetadata(null);
                var list = provider.GetContentList();
                // The first letter of each display name in list order; b.png, c.png, a.png gives
                // "bca".
                return string.Concat(Enumerable.Range(0, list.GetSize()).Select(i => list.Get(i).DisplayName[0]));
            }

            var stored = Names();
            // Stored after the first call, so only the second call sees name ascending.
            PlayerPrefs.SetInt("SortByKey", (int)VRGallery.SortBy.Name);
            PlayerPrefs.SetInt("OrderKey", (int)VRGallery.Order.Ascending);

            Assert.Equal("bca", stored);
            Assert.Equal("abc", Names());
        }

        [Fact]
        public void ADynamicListAsksForItsNextPageNearTheEndOnlyOnlineAndTheNewPageEndsTheLoading()
        {
            using var app = new App();
            app.Run("wait 3");
            var list = Object.FindObjectOfType<MainListController>();
            // Pages gives thirty folders per request and counts each request after the first page.
            var pages = new Pages();
            list.SetContentList(pages);
            app.Run("wait 1");
            // Captured right after the list is set: the request count, the list size and both
            // loading flags.
            var first = (pages.Requests, list.GetListSize(), GridList.ShowLoading, GridList.HideLoading);
            // The flags are reset so the later checks see only what the following scrolls set.
            GridList.ShowLoading = GridList.HideLoading = false;
            // Scrolling to 0 is far from the end, so no further page is requested.
            list.ScrollController.Scroll(0);
            var farFromEnd = pages.Requests;
            // Scroll(16) is expected to request the third page, which brings the size to 90.
            list.ScrollController.Scroll(16);
            var nearEnd = (pages.Requests, list.GetListSize());
            // While offline, a scroll to 64 must neither request a page nor turn on the loading
            // indicator; Dispose restores reachability.
            Application.internetReachability = NetworkReachability.NotReachable;
            GridList.ShowLoading = false;
            list.ScrollController.Scroll(64);

            // Thirty items fill four rows of eight, within three rows of the end at once.
            Assert.Equal((1, 60, true, true), first);
            Assert.Equal(1, farFromEnd);
            Assert.Equal((2, 90), nearEnd);
            Assert.Equal(2, pages.Requests);
            Assert.False(GridList.ShowLoading);
        }

        [Fact]
        public void AGenericListLoadsAndFindsItsItemsAgainAfterOneIsUnloaded()
        {
            var list = new GenericContentList(new List<Content> { new VRGallery.Folder { DisplayName = "a" }, new VRGallery.Folder { DisplayName = "b" } });
            // Unloading index 0 must neither stop Load(0) from returning the item nor shift the
            // name lookup for b.
            list.Unload(0);

            Assert.Equal("a", list.Load(0).DisplayName);
            Assert.Equal(1, list.GetIndexByDisplayName("b"));
        }

        [Fact]
        public void AGenericListFindsACloudIdPastItemsThatAreNotFiles()
        {
            // ScrollInfo is not a file, so the id search must pass over it to find index 1.
            var list = new GenericContentList(new List<Content> { new VRGallery.ScrollInfo(), new TexturedFile { CloudId = "photo-2" } });

            Assert.Equal(1, list.GetIndexById("photo-2"));
        }

        [Fact]
        public void TheDesktopLoaderCachesAThumbnailOfAPictureAndMarksAFileThatIsNoImage()
        {
            var dir = Folder("thumbs");
            Png(Path.Combine(dir, "good.png"), 60, 40, 2001);
            // Bytes that are not an image, which the loader is expected to mark as corrupted.
            File.WriteAllBytes(Path.Combine(dir, "bad.png"), Encoding.ASCII.GetBytes("not a picture"));
            // The desktop loader's cache folder, searched for file names that contain this
            // instance's id.
            var cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VRGallery");
            try
            {
                var files = Thumbnails(new GenericLocalTextureLoader(false), Path.Combine(dir, "good.png"), Path.Combine(dir, "bad.png"));
                // Frames are stepped until exactly one cached file for good.png appears.
                Until(() => Directory.GetFiles(cache, "*" + _id + "good.png*").Length == 1);
                // A short pause gives any cache file for bad.png time to appear before the
                // assertion checks that there is none.
                System.Threading.Thread.Sleep(200);

                Assert.Equal((false, true), (files[0].IsCorrupted, files[1].IsCorrupted));
                Assert.Empty(Directory.GetFiles(cache, "*" + _id + "bad.png*"));
            }
            finally
            {
                // Removes this instance's cache files even when an assertion failed.
                if (Directory.Exists(cache)) foreach (var made in Directory.GetFiles(cache, "*" + _id + "*")) File.Delete(made);
            }
        }

        [Fact]
        public void TheCloudLoaderMarksAPhotoTheServerNoLongerHas()
        {
            var dir = Folder("cloud");
            Png(Path.Combine(dir, "Trip", "one.png"), 8, 8, 2001);
            File.WriteAllText(Path.Combine(dir, "account.txt"), "me@example.com\nMe");
            // Serves the folder as a photo library; Single() requires Trip to be its only album
            // and one.png its only item.
            using var server = new GoogleStandIn.GoogleServer(dir);
            var one = server.Library.Albums().Single().Items.Single();

            // The second URL names a media id the server does not hold, and that file is expected
            // to be marked corrupted.
            var files = Thumbnails(new GooglePhotosTextureLoader(), server.Url + "/media/" + one.Id, server.Url + "/media/gone");

            Assert.Equal((false, true), (files[0].IsCorrupted, files[1].IsCorrupted));
        }

        // ---- helpers ----

        /// <summary>A source that gives thirty folders a page, as a cloud album does.</summary>
        private sealed class Pages : BaseProvider, IDynamicContentProvider
        {
            /// <summary>
            /// One shared list that grows by thirty per page. Each AddPage wraps it in a new
            /// GenericContentList, so the content list covers every page added so far.
            /// </summary>
            private readonly List<Content> _items = new List<Content>();
            public int Requests;

            private void AddPage()
            {
                // Names and indexes continue from the current count; the second page, for example,
                // adds f30 to f59 with indexes 30 to 59.
                for (int i = 0; i < 30; i++) _items.Add(new VRGallery.Folder { DisplayName = "f" + _items.Count, Index = _items.Count });
                mContentList = new GenericContentList(_items);
            }

            public override void RequestAllMetadata(IProviderService providerService)
            {
                // Kept for RequestMoreMetadata, which reports size changes through it, so this
                // method must be called first.
                mProviderService = providerService;
                AddPage();
                providerService.OnMetadataLoaded();
            }

            public void RequestMoreMetadata(UnityAction callback = null)
            {
                // Counts only the later pages, not the first one from RequestAllMetadata.
                Requests++;
                AddPage();
                // The list learns of the new size before the callback runs.
                mProviderService.OnSizeChanged();
                callback?.Invoke();
            }

            public override ProviderType GetProviderType() => ProviderType.AlbumMainList;
        }

        /// <summary>A source of the given entries, all there at once.</summary>
        private sealed class Fixed : BaseProvider
        {
            /// <summary>
            /// The entries are given whole; RequestAllMetadata reports them loaded at once and no
            /// further pages follow.
            /// </summary>
            private readonly List<Content> _items;
            public Fixed(List<Content> items) { _items = items; }

            public override void RequestAllMetadata(IProviderService providerService)
            {
                mProviderService = providerService;
                mContentList = new GenericContentList(_items);
                providerService.OnMetadataLoaded();
            }

            public override ProviderType GetProviderType() => ProviderType.AlbumMainList;
        }

        /// <summary>Counts what a list shows.</summary>
        private sealed class Shown : IListService
        {
            /// <summary>
            /// Incremented on each OnContentLoaded, which the Thumbnails helper waits on; the other
            /// callbacks do nothing.
            /// </summary>
            public int Count;
            public void OnContentLoaded(Content content, Texture texture) { Count++; }
            public void OnContentUnloaded(int index) { }
            public void OnSizeChanged() { }
            public void OnListInit() { }
            public void OnScrollInfoLoaded() { }
        }

        /// <summary>Files at these paths shown in the app's list with the atlas, their thumbnails through the loader.</summary>
        private static List<TexturedFile> Thumbnails(ITextureLoader loader, params string[] paths)
        {
            // Each file gets its path as Data and its file name as display name. The same objects
            // are returned, so flags set on them while loading, such as IsCorrupted, can be read
            // by the caller.
            var files = paths.Select(p => new TexturedFile { Data = p, DisplayName = Path.GetFileName(p) }).ToList();
            var shown = new Shown();
            var list = new GameObject("Thumbnails-" + Guid.NewGuid().ToString("N")).AddComponent<ScrollableContentList>();
            // A cache of 64x64 thumbnails with room for every file.
            list.InitCache(new Vector2Int(64, 64), files.Count, files.Count);
            list.Init(shown, new Fixed(files.Cast<Content>().ToList()), loader);
            // An atlas of one row with one column per file.
            list.CreateAtlas(new Vector2Int(files.Count, 1));
            // Scrolling to 0 starts loading the thumbnails.
            list.Scroll(0);
            // Waits for one loaded report per file, good or bad, within Until's time limit.
            Until(() => shown.Count == files.Count);
            Object.Destroy(list.gameObject);
            return files;
        }

        /// <summary>Steps frames until done (loads read files and answers in real time).</summary>
        private static void Until(Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done())
            {
                // Fails the test after 15 seconds of wall time instead of hanging.
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(15), "timed out waiting");
                // Advances the engine by one frame of a sixtieth of a second.
                EngineLoop.Step(1f / 60f);
                // The short sleep lets file reads and server replies progress in real time between
                // frames.
                System.Threading.Thread.Sleep(2);
            }
        }

        /// <summary>The path of the grid or side list tile on whose line text is shown.</summary>
        private static string Tile(string shown, string text)
        {
            // Takes the first line that contains the text and keeps its shortest prefix ending in
            // /ItemN; for example, ".../Content/Item3/TitleText "Nature(2)"" gives
            // ".../Content/Item3". First throws when no line matches, which fails the test.
            return Regex.Match(shown.Split('\n').First(l => l.Contains(text)), @"^.*?/Item\d+").Value;
        }

        /// <summary>The given files' letters in the order their tiles are shown.</summary>
        private static string Order(string shown, params string[] names)
        {
            // Sorts the names by where ": name.png" first appears; b before c before a in the dump
            // gives "bca". A name that is absent has index -1 and sorts first.
            return string.Concat(names.OrderBy(n => shown.IndexOf(": " + n + ".png", StringComparison.Ordinal)));
        }

        /// <summary>
        /// Makes a temp directory named after the test and this instance's id, and records it for
        /// Dispose.
        /// </summary>
        private string Folder(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "grid-" + name + "-" + _id);
            Directory.CreateDirectory(dir);
            _made.Add(dir);
            return dir;
        }

        /// <summary>An album of the device's camera folder: PNGs of the given sizes, dated in the given years.</summary>
        private string Album(string name, params (string File, int Width, int Height, int Year)[] files)
        {
            // The directory name, which includes this instance's id, is the album title that the
            // tests look up through Path.GetFileName.
            var dir = Path.Combine(MediaStore.StorageRoot, "DCIM", "!!grid-" + name + "-" + _id);
            Directory.CreateDirectory(dir);
            _made.Add(dir);
            // Each tuple becomes a PNG of its size with a write time in its year.
            foreach (var f in files) Png(Path.Combine(dir, f.File), f.Width, f.Height, f.Year);
            return dir;
        }

        /// <summary>
        /// Builds a black 8-bit RGB PNG by hand, so its pixel size is exact.
        /// </summary>
        private static void Png(string path, int width, int height, int year)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var raw = new MemoryStream();
            // Each row is one filter byte plus three bytes per pixel, all zero; 20x20 gives
            // (60+1)*20 = 1220 bytes before compression. The stream is left open so raw can be
            // read after z is disposed and flushed.
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true)) z.Write(new byte[(width * 3 + 1) * height]);
            var png = new MemoryStream();
            // The fixed PNG signature.
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10 });
            // IHDR holds width and height big-endian, then bit depth 8, colour type 2 (RGB), and
            // default compression, filter and interlace.
            Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(path, png.ToArray());
            // Dated March 1 at noon of the given year; tests that need another day set the time
            // again afterwards.
            File.SetLastWriteTime(path, new DateTime(year, 3, 1, 12, 0, 0));
        }

        /// <summary>A JPEG whose EXIF holds the date taken and, when given, where it was taken.</summary>
        private static void Jpeg(string path, int width, int height, DateTime taken, double? latitude, double? longitude)
        {
            // The EXIF date text plus its terminating zero: 19 characters plus 1 gives 20 bytes.
            var date = Encoding.ASCII.GetBytes(taken.ToString("yyyy:MM:dd HH:mm:ss") + "\0");
            // TIFF header: MM for big-endian, 42, then the offset 8 of the first IFD.
            var tiff = new List<byte> { (byte)'M', (byte)'M', 0, 42, 0, 0, 0, 8 };
            // Offset of the GPS IFD: an 8-byte header, a 2-byte entry count, two 12-byte entries,
            // a 4-byte next-IFD link, then the 20-byte date, giving 58.
            int gps = 8 + 2 + 2 * 12 + 4 + date.Length;
            tiff.AddRange(new byte[] { 0, 2 });
            // DateTime entry of type ASCII, whose text is stored right after the IFD at offset 8 +
            // 2 + 24 + 4 = 38.
            tiff.AddRange(Entry(0x0132, 2, date.Length, 8 + 2 + 2 * 12 + 4));
            // GPS IFD pointer, which is 0 when no position is given.
            tiff.AddRange(Entry(0x8825, 4, 1, latitude == null ? 0 : gps));
            // A zero next-IFD link ends the chain.
            tiff.AddRange(new byte[4]);
            tiff.AddRange(date);
            if (latitude != null)
            {
                // Offset of the rational values after the GPS IFD's count, four entries and link:
                // 58 + 2 + 48 + 4 = 112.
                int values = gps + 2 + 4 * 12 + 4;
                tiff.AddRange(new byte[] { 0, 4 });
                // The reference letter goes in the high byte of the value field, which big-endian
                // puts first, followed by a zero; the count of 2 covers both.
                tiff.AddRange(Entry(1, 2, 2, 'N' << 24));
                // Latitude points at three rationals of 8 bytes each (24 bytes), so longitude
                // starts at values + 24.
                tiff.AddRange(Entry(2, 5, 3, values));
                tiff.AddRange(Entry(3, 2, 2, 'E' << 24));
                tiff.AddRange(Entry(4, 5, 3, values + 24));
                tiff.AddRange(new byte[4]);
                foreach (var degrees in new[] { latitude.Value, longitude.Value })
                {
                    // Degrees as a rational over 10000, so 48.8566 becomes 488566/10000; minutes
                    // and seconds follow as 0/1.
                    tiff.AddRange(BigEndian((int)Math.Round(degrees * 10000)).Concat(BigEndian(10000)));
                    tiff.AddRange(BigEndian(0).Concat(BigEndian(1)).Concat(BigEndian(0)).Concat(BigEndian(1)));
                }
            }
            // The APP1 payload is the Exif identifier followed by the TIFF block; IFD offsets
            // count from the start of the TIFF header, after this prefix.
            var exif = Encoding.ASCII.GetBytes("Exif\0\0").Concat(tiff).ToArray();
            var jpeg = new List<byte> { 0xFF, 0xD8 };
            jpeg.AddRange(Segment(0xE1, exif));
            // Frame header: precision 8, then height and width as two bytes each, then one
            // component.
            jpeg.AddRange(Segment(0xC0, new byte[] { 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0 }));
            jpeg.AddRange(Segment(0xDA, new byte[] { 1, 1, 0, 0, 0x3F, 0 }));
            // The scan data ends with the end-of-image marker FF D9.
            jpeg.AddRange(new byte[] { 0x28, 0xA0, 0x00, 0xFF, 0xD9 });
            File.WriteAllBytes(path, jpeg.ToArray());
        }

        /// <summary>
        /// A 12-byte TIFF IFD entry: tag and type as two bytes each, then count and value or offset
        /// as four bytes each, all big-endian.
        /// </summary>
        private static IEnumerable<byte> Entry(int tag, int type, int count, int value) =>
            new[] { (byte)(tag >> 8), (byte)tag, (byte)(type >> 8), (byte)type }.Concat(BigEndian(count)).Concat(BigEndian(value));

        /// <summary>
        /// The marker is preceded by FF, then comes a two-byte length that counts itself and the
        /// payload but not the marker; a 9-byte payload gives 11.
        /// </summary>
        private static IEnumerable<byte> Segment(int marker, byte[] payload) =>
            new byte[] { 0xFF, (byte)marker, (byte)((payload.Length + 2) >> 8), (byte)(payload.Length + 2) }.Concat(payload);

        /// <summary>
        /// Writes a PNG chunk: the data length, the type and the data, then the CRC-32 of the type
        /// and data.
        /// </summary>
        private static void Chunk(Stream png, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(BigEndian(data.Length).ToArray());
            png.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                // Bitwise CRC-32 with the reflected polynomial that PNG uses. -(crc & 1) is all
                // ones when the low bit is set, so the polynomial is XORed in only then.
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            // The final complement turns the register into the stored CRC, which is written
            // big-endian.
            png.Write(BigEndian((int)~crc).ToArray());
        }

        /// <summary>
        /// Most significant byte first; for example, 300 gives 0, 0, 1, 44.
        /// </summary>
        private static IEnumerable<byte> BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
    }
}
