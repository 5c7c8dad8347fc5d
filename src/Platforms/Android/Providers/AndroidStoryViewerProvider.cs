/*
 * Keeps the content's id as a long and, once base Init has run, hands it to the Java story viewer
 * object through setStoryId.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;

namespace Platforms.Android.Providers
{
    public class AndroidStoryViewerProvider : AndroidBaseProvider
    {
        private readonly long _storyId;

        public AndroidStoryViewerProvider(Content content)
        {
            // The id is read at construction, so a provider built for one story can't be moved to
            // another.
            _storyId = content.Id;
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.event.StoryViewerProvider";
        }

        public override void Init()
        {
            base.Init();

            JavaObject.Call("setStoryId", _storyId);
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.StoryViewerList;
        }
    }

}
