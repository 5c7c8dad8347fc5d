/*
 * Exposes the Java story main grid with no parameters: the content argument is ignored, setup is
 * whatever the inherited Init does, and the reported type is Story.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;

namespace Platforms.Android.Providers
{
    public class AndroidStoryMainProvider : AndroidBaseProvider
    {
        public AndroidStoryMainProvider(Content content) {}

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.event.StoryMainGridProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.Story;
        }
    }

}
