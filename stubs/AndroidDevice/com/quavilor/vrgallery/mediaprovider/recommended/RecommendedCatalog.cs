// Not a Java class of its own: the curated catalogue behind the recommended.* providers. On the
// device it comes from the content service; here it is a folder (RecommendedSideListProvider.CatalogRoot):
//   <CatalogRoot>/<category>/<subcategory>/<media files>
//   <CatalogRoot>/<category>/<media files>          (media shown directly in the category)
// Categories and subcategories are identified by the bucket id of their folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidDevice.Internal;

namespace com.quavilor.vrgallery.mediaprovider.recommended
{
    internal static class RecommendedCatalog
    {
        public static List<DirectoryInfo> Categories()
        {
            var root = RecommendedSideListProvider.CatalogRoot;
            return MediaStore.VisibleSubfolders(root).OrderBy(d => d.Name, System.StringComparer.OrdinalIgnoreCase).ToList();
        }

        public static DirectoryInfo Category(int bucketId)
        {
            return Categories().FirstOrDefault(d => MediaStore.BucketIdOf(d.FullName) == bucketId);
        }

        public static List<DirectoryInfo> SubCategories(DirectoryInfo category)
        {
            if (category == null) return new List<DirectoryInfo>();
            return MediaStore.VisibleSubfolders(category.FullName).OrderBy(d => d.Name, System.StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>Media directly in a folder, by name (the catalogue's order).</summary>
        public static List<MediaRecord> Media(string folder)
        {
            return MediaStore.Sort(MediaStore.ListFolder(folder), MediaStore.SortByName, MediaStore.OrderAscending);
        }

        public static int CountAll(DirectoryInfo dir)
        {
            return MediaStore.Scan(dir.FullName).Count;
        }
    }
}
