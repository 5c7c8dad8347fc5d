// Stands in for vrgallery.mediaprovider.files.PicturesProvider: the Pictures grid of one date group
// (setDateFilter: 0 = all, else a year), newest first, grouped by day. Each day starts with a
// "ClusterInfo" header (DateTakenInString = the day, Location = the first GPS position of that day's
// media, DisplayName = the day); when the grid will be 8 wide (the app picks 8x3 from 24 media on),
// the header spans two cells, so an "Empty" spacer follows it. getContentSize() counts the media only.
// Scroll areas: one "ScrollAreaInfo" per month (ScrollAreaTitle = "March 2024", StartDate = its
// newest day, NormalizationSize = where the month ends, as a fraction of the list).
using System.Collections.Generic;
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.files
{
    public class PicturesProvider : MediaProvider
    {
        /// <summary>From this many media on the app lays the grid out 8 wide (MainListController.ChooseGridByContentSize).</summary>
        public const int WideGridFrom = 24;

        private int _dateFilter;

        public static PicturesProvider create() { return new PicturesProvider(); }

        public void setDateFilter(int dateFilter)
        {
            _dateFilter = dateFilter;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            var media = PicturesQuery.InGroup(_dateFilter);
            bool wide = media.Count >= WideGridFrom;
            var b = new Built { ScrollAreas = new List<MediaItem>() };
            var monthEnds = new List<KeyValuePair<MediaRecord, int>>();
            foreach (var day in media.GroupBy(r => MediaStore.LocalTime(r.DateTakenMs).Date))
            {
                var first = day.First();
                var location = day.Select(r => r.Location).FirstOrDefault(l => !string.IsNullOrEmpty(l)) ?? string.Empty;
                b.Items.Add(new MediaItem("ClusterInfo")
                {
                    DisplayName = MediaStore.FormatDay(first.DateTakenMs),
                    DateTakenInString = MediaStore.FormatDay(first.DateTakenMs),
                    DateTaken = first.DateTakenMs,
                    Location = location
                });
                if (wide) b.Items.Add(Empty());
                foreach (var r in day) b.Items.Add(MediaItem.FromRecord(r));
            }
            b.ContentSize = media.Count;

            // Month areas, over positions in the full list.
            int total = b.Items.Count;
            string month = null;
            MediaItem area = null;
            for (int i = 0; i < total; i++)
            {
                var it = b.Items[i];
                if (it.Classz == "ClusterInfo")
                {
                    var m = MediaStore.FormatMonth(it.DateTaken);
                    if (m != month)
                    {
                        month = m;
                        area = new MediaItem("ScrollAreaInfo") { ScrollAreaTitle = m, DisplayName = m, StartDate = it.DateTakenInString };
                        b.ScrollAreas.Add(area);
                    }
                }
                if (area != null) area.NormalizationSize = (i + 1) / (double)total;
            }
            return b;
        }
    }
}
