// Not a Java class of its own: one folder of the USB stick as the directory.* providers list it —
// its visible sub-folders ("Folder": DataPath = the folder, ItemCount = its visible entries) and its
// media, both in the app's sort order (folders by name, or by date for the Time sort).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.directory
{
    internal static class OtgFolder
    {
        public static List<MediaItem> Folders(string path, int sortBy, int order)
        {
            var dirs = MediaStore.VisibleSubfolders(path);
            IEnumerable<DirectoryInfo> sorted = sortBy == MediaStore.SortByTime
                ? dirs.OrderBy(d => d.LastWriteTimeUtc).ThenBy(d => d.Name, StringComparer.OrdinalIgnoreCase)
                : dirs.OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase);
            var list = sorted.ToList();
            if (order == MediaStore.OrderDescending && (sortBy == MediaStore.SortByTime || sortBy == MediaStore.SortByName)) list.Reverse();
            return list.Select(d => new MediaItem("Folder")
            {
                Id = MediaStore.IdOf(d.FullName),
                BucketId = MediaStore.BucketIdOf(d.FullName),
                DisplayName = d.Name,
                DataPath = d.FullName,
                DateTaken = new DateTimeOffset(d.LastWriteTimeUtc).ToUnixTimeMilliseconds(),
                ItemCount = MediaStore.VisibleSubfolders(d.FullName).Count + MediaStore.ListFolder(d.FullName).Count
            }).ToList();
        }

        public static List<MediaRecord> Media(string path, int sortBy, int order)
        {
            return MediaStore.Sort(MediaStore.ListFolder(path), sortBy, order);
        }
    }
}
