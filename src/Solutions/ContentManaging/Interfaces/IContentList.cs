/*
 * A list that is itself an IProviderService: Init wires in a provider and another service,
 * InitCache sets view and pool sizes, and items are then read by index.
 */
using Solutions.ContentManaging.Models;

namespace Solutions.ContentManaging.Interfaces
{
    public interface IContentList : IProviderService
    {
        void Init(IContentProvider provider, IProviderService providerService);
        void Destroy();
        void InitCache(int viewSize, int poolSize);
        Content Get(int index);
        int GetSize();
        void Scroll(int index);
    }
}
