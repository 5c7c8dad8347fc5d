// Stands in for vrgallery.mediaprovider.recommended.RecommendedSideListProvider: the Recommended
// tab's side list, one "Folder" per category of the catalogue (by name; Id/BucketId = the
// category's bucket id, ItemCount = its media, subcategories included).
// Host/test setting: CatalogRoot — the folder standing in for the recommended-content service
// (see RecommendedCatalog); null or missing gives an empty list.
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.recommended
{
    public class RecommendedSideListProvider : MediaProvider
    {
        public static string CatalogRoot;

        public static RecommendedSideListProvider create() { return new RecommendedSideListProvider(); }

        protected override Built Build()
        {
            var b = new Built();
            foreach (var c in RecommendedCatalog.Categories())
            {
                int bucket = MediaStore.BucketIdOf(c.FullName);
                b.Items.Add(new MediaItem("Folder")
                {
                    Id = bucket,
                    BucketId = bucket,
                    DisplayName = c.Name,
                    DataPath = c.FullName,
                    ItemCount = RecommendedCatalog.CountAll(c)
                });
            }
            b.ContentSize = b.Items.Count;
            return b;
        }
    }
}
