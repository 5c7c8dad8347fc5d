// Stands in for vrgallery.mediaprovider.event.StoryMainGridProvider: the Stories tab's grid, one
// "Story" per event found among the shared storage's media (see Stories), newest first. A story's
// Id is what StoryContentGridProvider/StoryViewerProvider/StoryVideoProvider.setStoryId take; its
// picture is its first photo (else its first video); StartTime/EndTime are its first and last days.
// Host/test settings: GapHours (default 24) and MinItems (default 3).
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.@event
{
    public class StoryMainGridProvider : MediaProvider
    {
        public static double GapHours = 24;
        public static int MinItems = 3;

        public static StoryMainGridProvider create() { return new StoryMainGridProvider(); }

        internal static MediaItem StoryItem(StoryInfo s)
        {
            var cover = s.Media.FirstOrDefault(m => !m.IsVideo) ?? s.Media[0];
            var item = MediaItem.FromRecord(cover);
            item.Classz = "Story";
            item.Id = s.Id;
            item.DisplayName = s.Name;
            item.StartTime = MediaStore.FormatDay(s.StartMs);
            item.EndTime = MediaStore.FormatDay(s.EndMs);
            item.DateTaken = s.StartMs;
            item.ItemCount = s.Media.Count;
            return item;
        }

        protected override Built Build()
        {
            var b = new Built();
            foreach (var s in Stories.All()) b.Items.Add(StoryItem(s));
            b.ContentSize = b.Items.Count;
            return b;
        }
    }
}
