/*
 * Abstract Unity component for a scrollable content list that implements both IProviderService and
 * ITextureService, so one object receives metadata and texture callbacks. Init binds it to an
 * IListService, a content provider and a texture loader. InitCache and CreateAtlas handle sizing,
 * and items are read by index or by position.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using UnityEngine;
using UnityEngine.Events;

namespace Solutions.ContentManaging.Interfaces
{
    public abstract class ScrollableList : MonoBehaviour, IProviderService, ITextureService
    {
        public abstract void Init(IListService listService, IContentProvider contentProvider, ITextureLoader textureLoader);

        public abstract void InitCache(Vector2Int textureSize, int viewSize, int poolSize);

        public abstract void CreateAtlas(Vector2Int atlasDimensions);

        public abstract int GetSize();

        public abstract int GetContentSize();

        public abstract void Scroll(int index);

        public abstract void Destroy();

        public abstract void OnMetadataLoaded();

        public abstract void OnAdditionalMetadataLoaded(int index);

        public abstract void OnIndexFound(int index);

        public abstract void OnSizeChanged();

        public abstract void OnTextureLoaded(string requesterId, int index, bool success);

        /// <summary>
        /// Unlike IContentProvider.FindIndex, the callback here is a typed delegate that receives
        /// the int index rather than a string name.
        /// </summary>
        public abstract void FindIndex(File content, UnityAction<int> callback);

        public abstract ProviderType GetProviderType();

        public abstract void RequestNextPage(UnityAction callback);

        public abstract Content GetItemAtPosition(int position);

        public abstract Content[] GetScrollInfoList();
    }
}
