/*
 * Serves as the shared base for content providers. Subclasses fill mContentList and keep the
 * service passed to RequestAllMetadata, and the base answers list, id and index requests by
 * reporting back to that service. GetProviderId returns null until Init runs. After Destroy drops
 * the service, LoadAdditionalMetadata and FindIndex throw.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;

namespace Platforms.Generic
{
    public abstract class BaseProvider : IContentProvider
    {
        protected IProviderService mProviderService;
        protected IPlatformContentList mContentList;
        protected string _providerId;

        public abstract void RequestAllMetadata(IProviderService providerService);

        public abstract ProviderType GetProviderType();

        protected BaseProvider() { }

        public virtual void Init()
        {
            _providerId = GenerateUniqueId();
        }

        protected virtual string GenerateUniqueId()
        {
            // Joins the full type name and the hash code, for example
            // Solutions.GooglePhotosAPI.Model.GoogleAccountListProvider-46104728.
            return GetType() + "-" + GetHashCode();
        }

        public IPlatformContentList GetContentList()
        {
            return mContentList;
        }

        public virtual void TrackProviderChanges(){}

        public virtual void Destroy()
        {
            mProviderService = null;
        }

        public virtual void LoadAdditionalMetadata(int index)
        {
            mProviderService.OnAdditionalMetadataLoaded(index);
        }

        public virtual void FindIndex(File contentSearch, string callback)
        {
            // A GenericContentList is searched by display name; any other list falls back to the
            // Index already stored on the searched file.
            var genericContentList = mContentList as GenericContentList;
            if (genericContentList != null)
            {
                mProviderService.OnIndexFound(genericContentList.GetIndexByDisplayName(contentSearch.DisplayName));
            }
            else
            {
                mProviderService.OnIndexFound(contentSearch.Index);
            }
        }

        public string GetProviderId()
        {
            return _providerId;
        }
    }
}
