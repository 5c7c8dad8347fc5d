/*
 * Adds paged fetching: RequestMoreMetadata takes an optional callback that defaults to null.
 */
using UnityEngine.Events;

namespace Solutions.ContentManaging.Interfaces
{
    public interface IDynamicContentProvider : IContentProvider
    {
        void RequestMoreMetadata(UnityAction callback = null);
    }
}
