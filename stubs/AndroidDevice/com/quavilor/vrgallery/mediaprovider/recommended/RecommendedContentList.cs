// Stands in for vrgallery.mediaprovider.recommended.RecommendedContentList, made by
// create(categoryId, tag, groupId, viewerMode, onlyVideo): the media of one subcategory (found by
// its bucket id, else by its name = tag), by name.
//   grid (viewerMode false): a "BackContent" tile first (DisplayName "back", PrevCategory = the
//     category's name), then the media; viewer: the media only; onlyVideo keeps only videos.
// getContentSize() counts the media.
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.recommended
{
    public class RecommendedContentList : MediaProvider
    {
        private int _categoryId;
        private string _tag;
        private int _groupId;
        private bool _viewerMode;
        private bool _onlyVideo;

        public static RecommendedContentList create(int categoryId, string tag, int groupId, bool viewerMode, bool onlyVideo)
        {
            return new RecommendedContentList
            {
                _categoryId = categoryId, _tag = tag, _groupId = groupId, _viewerMode = viewerMode, _onlyVideo = onlyVideo
            };
        }

        protected override Built Build()
        {
            var b = new Built();
            var category = RecommendedCatalog.Category(_categoryId);
            if (category == null) return b;
            var subs = RecommendedCatalog.SubCategories(category);
            var sub = subs.FirstOrDefault(d => MediaStore.BucketIdOf(d.FullName) == _groupId) ?? subs.FirstOrDefault(d => d.Name == _tag);
            if (sub == null) return b;
            if (!_viewerMode && !_onlyVideo)
                b.Items.Add(new MediaItem("BackContent") { DisplayName = Text("back"), PrevCategory = category.Name });
            var media = RecommendedCatalog.Media(sub.FullName).Where(r => !_onlyVideo || r.IsVideo).ToList();
            foreach (var r in media) b.Items.Add(MediaItem.FromRecord(r));
            b.ContentSize = media.Count;
            return b;
        }
    }
}
