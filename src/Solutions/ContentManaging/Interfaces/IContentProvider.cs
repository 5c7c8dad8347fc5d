/*
 * Contract for a content source: RequestAllMetadata is handed the IProviderService to report to,
 * GetContentList exposes items by index, and FindIndex names its callback by string.
 */
using Solutions.ContentManaging.Models;

namespace Solutions.ContentManaging.Interfaces
{
    public interface IContentProvider
    {
        void Init();
        void RequestAllMetadata(IProviderService providerService);
        IPlatformContentList GetContentList();
        void TrackProviderChanges();
        void Destroy();
        ProviderType GetProviderType();
        void LoadAdditionalMetadata(int index);
        void FindIndex(File content, string callback);
        string GetProviderId();
    }
}
