/*
 * Provider bound to the native LangSubtitleProvider class, which receives a video path and a
 * subtitle path. Both contents must be Files, because the constructor casts them and keeps only
 * their Data. Init sends those paths through setPaths once the base Init has created the native
 * object.
 */
using Platforms.Android;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
	public class AndroidLanguageProvider : AndroidBaseProvider
	{
		private readonly string _videoPath;
		private readonly string _subtitlePath;
        
		public AndroidLanguageProvider(Content videoContent, Content subtitleContent)
		{
            var videoFile = (File) videoContent;
            var subtitleFile = (File) subtitleContent;
            _videoPath = videoFile.Data;
            _subtitlePath = subtitleFile.Data;
		}

		public override void Init()
		{
			base.Init();
			JavaObject.Call("setPaths", _videoPath, _subtitlePath);
		}
		
		protected override string GetClassName()
		{
			return "com.quavilor.vrgallery.mediaprovider.langsubtitle.LangSubtitleProvider";
		}

		public override ProviderType GetProviderType()
		{
			return ProviderType.Language;
		}
	}
}
