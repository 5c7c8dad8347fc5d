// Stands in for vrgallery.mediaprovider.files.PicturesSideListProvider: the Pictures tab's side
// list of date groups. Entry 0 is every picture and video of the shared storage ("pictures_all"),
// then one entry per year that has media, newest year first. Each entry is a "Folder" whose Id (and
// BucketId) is the date filter PicturesProvider.setDateFilter takes (0 or the year) and whose
// ItemCount is the number of media in it.
using System.Collections.Generic;
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.files
{
    public class PicturesSideListProvider : MediaProvider
    {
        public static PicturesSideListProvider create() { return new PicturesSideListProvider(); }

        protected override Built Build()
        {
            var all = PicturesQuery.All();
            var b = new Built();
            b.Items.Add(new MediaItem("Folder") { Id = 0, BucketId = 0, DisplayName = Text("pictures_all"), ItemCount = all.Count });
            foreach (var year in all.GroupBy(r => MediaStore.LocalTime(r.DateTakenMs).Year).OrderByDescending(g => g.Key))
            {
                b.Items.Add(new MediaItem("Folder")
                {
                    Id = year.Key,
                    BucketId = year.Key,
                    DisplayName = year.Key.ToString(),
                    ItemCount = year.Count(),
                    DateTaken = year.First().DateTakenMs
                });
            }
            b.ContentSize = b.Items.Count;
            return b;
        }
    }
}
