// Stands in for vrgallery.mediaprovider.event.StoryVideoProvider: the videos of one story
// (setStoryId), oldest first — the video player's list.
using System.Linq;

namespace com.quavilor.vrgallery.mediaprovider.@event
{
    public class StoryVideoProvider : MediaProvider
    {
        private long _storyId;

        public static StoryVideoProvider create() { return new StoryVideoProvider(); }

        public void setStoryId(long storyId)
        {
            _storyId = storyId;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            var story = Stories.Find(_storyId);
            return story == null ? new Built() : MediaOnly(story.Media.Where(r => r.IsVideo));
        }
    }
}
