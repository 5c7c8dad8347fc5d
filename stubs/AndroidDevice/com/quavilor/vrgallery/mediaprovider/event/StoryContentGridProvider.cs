// Stands in for vrgallery.mediaprovider.event.StoryContentGridProvider: one story's page
// (setStoryId). Position 0 is the "Story" tile, which covers 4x2 cells of the 8-wide grid, so the
// cells under it are "Empty" spacers: [Story, Empty x3, media 1-4, Empty x4, media 5…] (missing
// media among the first four are spacers too). The media run oldest first. getContentSize() counts
// the media.
using System.Collections.Generic;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.@event
{
    public class StoryContentGridProvider : MediaProvider
    {
        private long _storyId;

        public static StoryContentGridProvider create() { return new StoryContentGridProvider(); }

        public void setStoryId(long storyId)
        {
            _storyId = storyId;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            var b = new Built();
            var story = Stories.Find(_storyId);
            if (story == null) return b;
            b.Items.Add(StoryMainGridProvider.StoryItem(story));
            for (int i = 0; i < 3; i++) b.Items.Add(Empty());
            var media = new List<MediaItem>();
            foreach (var r in story.Media) media.Add(MediaItem.FromRecord(r));
            for (int i = 0; i < 4; i++) b.Items.Add(i < media.Count ? media[i] : Empty());
            for (int i = 0; i < 4; i++) b.Items.Add(Empty());
            for (int i = 4; i < media.Count; i++) b.Items.Add(media[i]);
            b.ContentSize = media.Count;
            return b;
        }
    }
}
