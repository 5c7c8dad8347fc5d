// Stands in for vrgallery.mediaprovider.recommended.RecommendedMainList, made by
// create(categoryId, viewerMode, onlyVideo):
//   grid (viewerMode false): one "SubCategory" tile per subcategory (DisplayName and Tag = its
//     name, BucketId = the category, GroupId = the subcategory's bucket id, its picture = its first
//     media), then the media lying directly in the category;
//   viewer (viewerMode true): only those media; onlyVideo keeps only videos.
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.recommended
{
    public class RecommendedMainList : MediaProvider
    {
        private int _categoryId;
        private bool _viewerMode;
        private bool _onlyVideo;

        public static RecommendedMainList create(int categoryId, bool viewerMode, bool onlyVideo)
        {
            return new RecommendedMainList { _categoryId = categoryId, _viewerMode = viewerMode, _onlyVideo = onlyVideo };
        }

        protected override Built Build()
        {
            var category = RecommendedCatalog.Category(_categoryId);
            var b = new Built();
            if (category == null) return b;
            if (!_viewerMode && !_onlyVideo)
            {
                foreach (var sub in RecommendedCatalog.SubCategories(category))
                {
                    var media = RecommendedCatalog.Media(sub.FullName);
                    var cover = media.FirstOrDefault(r => !r.IsVideo) ?? media.FirstOrDefault();
                    var tile = cover != null ? MediaItem.FromRecord(cover) : new MediaItem("SubCategory") { Width = -1, Height = -1 };
                    tile.Classz = "SubCategory";
                    tile.DisplayName = sub.Name;
                    tile.Tag = sub.Name;
                    tile.BucketId = _categoryId;
                    tile.GroupId = MediaStore.BucketIdOf(sub.FullName);
                    tile.Id = tile.GroupId;
                    tile.ItemCount = media.Count;
                    b.Items.Add(tile);
                }
            }
            var direct = RecommendedCatalog.Media(category.FullName).Where(r => !_onlyVideo || r.IsVideo);
            foreach (var r in direct) b.Items.Add(MediaItem.FromRecord(r));
            b.ContentSize = b.Items.Count;
            return b;
        }
    }
}
