/*
 * Binds the Java story content grid to one story. The constructor keeps the content's id, and
 * Init, after base setup, passes it to the Java object with setStoryId.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;

namespace Platforms.Android.Providers
{
    public class AndroidStoryContentProvider : AndroidBaseProvider
    {
        private readonly long _storyId;

        public AndroidStoryContentProvider(Content content)
        {
            _storyId = content.Id;
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.event.StoryContentGridProvider";
        }

        public override void Init()
        {
            base.Init();

            // This call comes after base Init, so it reaches the object that call leaves in
            // JavaObject.
            JavaObject.Call("setStoryId", _storyId);
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.StoryContent;
        }
    }

}
