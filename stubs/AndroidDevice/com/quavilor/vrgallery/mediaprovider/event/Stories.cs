// Not a Java class of its own: how the event.* providers find stories (events) among the shared
// storage's media. Media are taken in time order; a new event starts where more than
// StoryMainGridProvider.GapHours pass between two consecutive media, and an event with at least
// StoryMainGridProvider.MinItems media is a story. A story's id is its first media's time (ms),
// its name the first GPS position among its media, else the album (folder) most of them are in.
using System.Collections.Generic;
using System.Linq;
using AndroidDevice.Internal;

namespace com.quavilor.vrgallery.mediaprovider.@event
{
    internal sealed class StoryInfo
    {
        public long Id;
        public string Name;
        public List<MediaRecord> Media;   // oldest first
        public long StartMs { get { return Media[0].DateTakenMs; } }
        public long EndMs { get { return Media[Media.Count - 1].DateTakenMs; } }
    }

    internal static class Stories
    {
        public static List<StoryInfo> All()
        {
            var media = MediaStore.Sort(MediaStore.Scan(MediaStore.StorageRoot), MediaStore.SortByTime, MediaStore.OrderAscending);
            var result = new List<StoryInfo>();
            var current = new List<MediaRecord>();
            long gapMs = (long)(StoryMainGridProvider.GapHours * 3600 * 1000);
            foreach (var r in media)
            {
                if (current.Count > 0 && r.DateTakenMs - current[current.Count - 1].DateTakenMs > gapMs)
                {
                    Close(current, result);
                    current = new List<MediaRecord>();
                }
                current.Add(r);
            }
            Close(current, result);
            result.Reverse();                       // newest story first
            return result;
        }

        private static void Close(List<MediaRecord> media, List<StoryInfo> into)
        {
            if (media.Count < StoryMainGridProvider.MinItems) return;
            var gps = media.Select(m => m.Location).FirstOrDefault(l => !string.IsNullOrEmpty(l));
            var folder = media.GroupBy(m => m.FolderName).OrderByDescending(g => g.Count()).ThenBy(g => g.Key).First().Key;
            long id = media[0].DateTakenMs;
            while (into.Any(s => s.Id == id)) id++;
            into.Add(new StoryInfo { Id = id, Name = !string.IsNullOrEmpty(gps) ? gps : folder, Media = media });
        }

        public static StoryInfo Find(long id)
        {
            return All().FirstOrDefault(s => s.Id == id);
        }
    }
}
