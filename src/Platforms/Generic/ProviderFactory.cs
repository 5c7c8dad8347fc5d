/*
 * Single entry point for creating content providers: Get creates one GalleryProviderFactory on
 * first use and hands every later request to it, passing the type and optional content through to
 * CreateProvider.
 */
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.ContentManaging;

namespace Platforms.Generic
{
    public abstract class ProviderFactory
    {
        protected ProviderFactory()
        {
        }

        protected abstract IContentProvider CreateProvider(ProviderType type, Content content, Content optionalContent);

        private static ProviderFactory mInstance = null;
        public static IContentProvider Get(ProviderType type, Content content = null, Content optionalContent = null)
        {
            if (mInstance == null)
            {
                mInstance = new GalleryProviderFactory();
            }

            return mInstance.CreateProvider(type, content, optionalContent);
        }
    }
}
