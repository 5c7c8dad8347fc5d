/*
 * Provider bound to the native ImageFilterProvider class for a single image. The content must be a
 * TexturedFile. Init sends its Id cast to int, its cloud id, data, width, height and orientation
 * to setup after the base Init.
 */
using Platforms.Android;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
	public class AndroidMediaFilterProvider : AndroidBaseProvider
	{
		private readonly TexturedFile _viewerFile;

		public AndroidMediaFilterProvider(Content Content)
		{
			_viewerFile = (TexturedFile) Content;
		}

		public override void Init()
		{
			base.Init();
			JavaObject.Call("setup",(int)_viewerFile.Id, _viewerFile.CloudId, _viewerFile.Data, _viewerFile.Width,_viewerFile.Height,_viewerFile.Orientation);
		}


		protected override string GetClassName()
		{
			return "com.quavilor.vrgallery.mediaprovider.image.filter.ImageFilterProvider";
		}

		public override ProviderType GetProviderType()
		{
			return ProviderType.FilterLocalList;
		}
	}
}
