// Stands in for vrgallery.mediaprovider.event.StoryViewerProvider: the media of one story
// (setStoryId), oldest first — what the viewer and the story player go through.
namespace com.quavilor.vrgallery.mediaprovider.@event
{
    public class StoryViewerProvider : MediaProvider
    {
        private long _storyId;

        public static StoryViewerProvider create() { return new StoryViewerProvider(); }

        public void setStoryId(long storyId)
        {
            _storyId = storyId;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            var story = Stories.Find(_storyId);
            return story == null ? new Built() : MediaOnly(story.Media);
        }
    }
}
