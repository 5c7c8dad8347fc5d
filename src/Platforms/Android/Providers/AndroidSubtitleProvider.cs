/*
 * Ties the Java subtitle provider to one video by name. The constructor keeps the content's
 * display name, and Init, after base setup, sends it through setVideoName.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;

namespace Platforms.Android.Providers
{
    public class AndroidSubtitleProvider : AndroidBaseProvider
    {
        private readonly string _videoName;

        public AndroidSubtitleProvider(Content content)
        {
            // The name is copied at construction; a later rename of the content doesn't reach this
            // provider.
            _videoName = content.DisplayName;
        }

        public override void Init()
        {
            base.Init();

            JavaObject.Call("setVideoName", _videoName);
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.subtitle.SubtitleProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.Subtitle;
        }
    }

}
