// Not a Java class of its own: the query the files.* providers share — every picture and video on
// the device's shared storage (MediaStore over /storage/emulated/0), newest first, optionally cut to
// one side-list date group (0 = all, otherwise a year).
using System.Collections.Generic;
using System.Linq;
using AndroidDevice.Internal;

namespace com.quavilor.vrgallery.mediaprovider.files
{
    internal static class PicturesQuery
    {
        public static List<MediaRecord> All()
        {
            return MediaStore.ByDateDescending(MediaStore.Scan(MediaStore.StorageRoot));
        }

        public static List<MediaRecord> InGroup(int dateFilter)
        {
            var all = All();
            if (dateFilter == 0) return all;
            return all.Where(r => MediaStore.LocalTime(r.DateTakenMs).Year == dateFilter).ToList();
        }
    }
}
