/*
 * Keeps a fixed pool of content items around a scrolling viewport and feeds them to the list
 * service once each item's metadata and texture are ready. Scroll assigns each wanted index to
 * pool slot index % poolSize, evicting the older index in that slot, and queues it. Update then
 * starts one load request and delivers one finished item per frame. Provider and loader results
 * arrive either directly or as string messages that name this object's public methods. Init must
 * precede CreateAtlas, and InitCache must precede Scroll and CreateAtlas because both read the
 * pool sizes.
 */
using System.Collections.Generic;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;
using UnityEngine.Events;

namespace Solutions.ContentManaging
{
    public class ScrollableContentList : ScrollableList
    {
        /// <summary>
        /// Indices whose additional metadata arrived while they still owned their slot; UpdateUi
        /// shows nothing until the item's index is here.
        /// </summary>
        private readonly List<int> _metadataLoadedList = new List<int>();
        /// <summary>
        /// FIFO of indices whose texture finished, or that need none, waiting for UpdateUi.
        /// </summary>
        private readonly List<int> _textureLoadedList = new List<int>();
        /// <summary>
        /// Indices given a slot but not yet requested; LoadNextContent takes one per frame from the
        /// front.
        /// </summary>
        private readonly List<int> _toLoadList = new List<int>();
        /// <summary>
        /// Slot to owning content index, or -1 when empty; callbacks for an index no longer in its
        /// slot are treated as stale.
        /// </summary>
        private int[] _poolMap;
        /// <summary>
        /// Slot to the index already handed to the list service; Unload checks it to decide whether
        /// to send OnContentUnloaded.
        /// </summary>
        private int[] _uiMap;

        private IListService _listService;
        private IContentProvider _contentProvider;
        private IPlatformContentList _contentList;
        private ITextureLoader _textureLoader;

        private Texture _atlasTexture;
        private Vector2Int _textureSize;
        private UnityAction<int> _indexFoundCallback;

        private int _viewSize;
        private int _poolSize;
        /// <summary>
        /// Set by Scroll: the first visible index after a forward scroll, the last visible index
        /// after a backward one; -1 after InitCache, so the first Scroll goes forward.
        /// </summary>
        private int _index;
        private int _beforeSize;
        private int _afterSize;
        private int _size;
        private int _contentSize;

        private bool _useAtlas;

        public override void Init(
            IListService listService,
            IContentProvider contentProvider,
            ITextureLoader textureLoader)
        {
            Destroy();
            enabled = true;

            _textureLoader = textureLoader;
            _listService = listService;
            _contentProvider = contentProvider;

            _contentProvider.Init();
            _textureLoader.Init(this);

            if (_contentProvider is IAndroidScrollInfoProvider provider)
            {
                // Passes this object's name and the names of its string-argument methods so the
                // native side can call back by name.
                provider.SetCallbackNames(name, "OnMetadataLoaded", "OnAdditionalMetadataLoaded", "OnNewSize");
                provider.SetScrollCallback("OnScrollInfoLoaded");
            }
            else if (_contentProvider is IAndroidProvider androidProvider)
            {
                androidProvider.SetCallbackNames(name, "OnMetadataLoaded", "OnAdditionalMetadataLoaded", "OnNewSize");
            }

            if (_textureLoader is IAndroidTextureLoader loader)
            {
                loader.SetCallbackNames(name, "OnTextureLoaded");
            }

            // The reply arrives through OnMetadataLoaded, which fills the sizes and notifies the
            // list service.
            _contentProvider.RequestAllMetadata(this);
        }

        public override void InitCache(Vector2Int textureSize, int viewSize, int poolSize)
        {
            _textureSize = textureSize;
            _viewSize = viewSize;
            _poolSize = poolSize;

            // Splits the extra slots around the view, with an odd slot going after: pool 10 and
            // view 5 give 2 before and 3 after.
            var additionalSize = _poolSize - viewSize;
            _beforeSize = additionalSize / 2;
            _afterSize = additionalSize / 2 + additionalSize % 2;
            _poolMap = new int[_poolSize];
            _uiMap = new int[_poolSize];

            for (int i = 0; i < _poolSize; i++)
            {
                _poolMap[i] = -1;
            }

            _textureLoadedList.Clear();
            _toLoadList.Clear();
            _metadataLoadedList.Clear();

            _index = -1;
        }

        public override void CreateAtlas(Vector2Int atlasDimensions)
        {
            // Once an atlas is in use, textures are not unloaded one by one, and UpdateUi hands
            // out the whole atlas texture.
            _textureLoader.CreateAtlas(_viewSize, _poolSize, _textureSize, atlasDimensions);
            _atlasTexture = _textureLoader.GetAtlasTexture();
            _useAtlas = true;
        }

        public void OnIndexFound(string index)
        {
            int i;
            if (int.TryParse(index, out i))
            {
                OnIndexFound(i);
            }
        }

        public void OnTextureLoaded(string result)
        {
            // Expected format is id|index|success|width|height. A message whose index or success
            // fails to parse is dropped. The size is applied only when both numbers parse.
            var results = result.Split('|');
            var id = results[0];
            int index;
            bool success;
            if (int.TryParse(results[1], out index) && bool.TryParse(results[2], out success))
            {
                int width, height;
                if (int.TryParse(results[3], out width) && int.TryParse(results[4], out height))
                {
                    _textureLoader.UpdateTextureSize(index, width, height);
                }

                OnTextureLoaded(id, index, success);
            }
        }

        public void OnAdditionalMetadataLoaded(string index)
        {
            int i;
            if (int.TryParse(index, out i))
            {
                OnAdditionalMetadataLoaded(i);
            }
        }

        public override void OnMetadataLoaded()
        {
            _contentList = _contentProvider.GetContentList();
            _size = _contentList.GetSize();
            _contentSize = _contentList.GetContentSize();
            _listService.OnListInit();
        }

        public override void OnAdditionalMetadataLoaded(int index)
        {
            // Ignored if the slot has since been reused for another index, and duplicates are not
            // added.
            if (_poolMap[index % _poolSize] == index && !_metadataLoadedList.Contains(index))
            {
                _metadataLoadedList.Add(index);
            }
        }

        public override void OnIndexFound(int index)
        {
            _indexFoundCallback?.Invoke(index);
        }

        public override void OnTextureLoaded(string requestId, int index, bool success)
        {
            // Results tagged with another provider's id are ignored.
            if (requestId.Equals(_contentProvider.GetProviderId()))
            {
                // Corruption info is recorded even when the item was already evicted.
                _contentList.AddCorruptedInfo(index, success);

                if (_poolMap[index % _poolSize] == index)
                {
                    _textureLoadedList.Add(index);
                }
                else if (!_useAtlas)
                {
                    // Evicted item without an atlas: its texture is freed at once rather than
                    // kept.
                    _textureLoader.Unload(index);
                }
            }
        }

        /// <summary>
        /// At most one request and one UI delivery per frame spreads the work across frames.
        /// </summary>
        private void Update()
        {
            LoadNextContent();
            UpdateUi();
        }

        private void LoadNextContent()
        {
            if (_toLoadList.Count <= 0)
            {
                return;
            }

            var index = _toLoadList[0];
            _toLoadList.RemoveAt(0);

            var content = _contentList.Load(index);

            if (!_metadataLoadedList.Contains(index))
            {
                _contentProvider.LoadAdditionalMetadata(index);
            }

            // Items that are not textured, or a zero texture size, skip the loader and count as
            // loaded right away, so metadata alone gates them.
            if (content is TexturedFile file && _textureSize.magnitude > 0)
            {
                _textureLoader.Load(_contentProvider.GetProviderId(), file, _textureSize);
            }
            else
            {
                OnTextureLoaded(_contentProvider.GetProviderId(), index, true);
            }
        }

        private void UpdateUi()
        {
            if (_textureLoadedList.Count <= 0 || _metadataLoadedList.Count < 0)
            {
                return;
            }

            // Only the head of the queue is checked, so an item still waiting for metadata holds
            // back the items behind it.
            var index = _textureLoadedList[0];
            if (_metadataLoadedList.Contains(index))
            {
                _textureLoadedList.RemoveAt(0);
                var content = _contentList.Load(index);

                var texture = _useAtlas
                    ? _atlasTexture
                    : (_textureSize.magnitude > 0 ? _textureLoader.GetTexture(index) : null);

                if (_useAtlas && content is TexturedFile)
                {
                    // Copies the item's thumbnail into the shared atlas before the atlas is passed
                    // on.
                    _textureLoader.AddThumbToAtlas(index);
                }

                _listService.OnContentLoaded(content, texture);
                // Records the item as shown so a later eviction tells the list service.
                _uiMap[index % _poolSize] = index;
            }
        }

        public void OnNewSize(string msg)
        {
            OnSizeChanged();
        }

        public override void OnSizeChanged()
        {
            _contentList = _contentProvider.GetContentList();
            _size = _contentList.GetSize();
            _contentSize = _contentList.GetContentSize();
            _listService.OnSizeChanged();
        }

        public override void Scroll(int index)
        {
            // Forward, with view 5, before 2 and after 3 from index 10: queues 10..17, then 9 and
            // 8, stopping at 0. Load drops indices at or beyond _size.
            if (index > _index)
            {
                for (int i = 0; i < _viewSize + _afterSize; i++)
                {
                    Load(index + i);
                }

                for (int i = 0; i < _beforeSize && index - i > 0; i++)
                {
                    Load(index - i - 1);
                }
            }
            else
            {
                // Backward from 10: the start becomes 14, which queues 14 down to 8 and then
                // 15..17. It is the same window, but the items nearest the direction of travel
                // load first.
                index = index + _viewSize - 1;
                for (int i = 0; i < _viewSize + _beforeSize && index - i >= 0; i++)
                {
                    Load(index - i);
                }

                for (int i = 0; i < _afterSize; i++)
                {
                    Load(index + i + 1);
                }
            }

            _index = index;
        }

        private void Unload(int index)
        {
            // Drops pending work for the evicted index so its results never reach the UI.
            if (_toLoadList.Contains(index))
            {
                _toLoadList.Remove(index);
            }

            if (_textureLoadedList.Contains(index))
            {
                _textureLoadedList.Remove(index);
            }

            if (!_useAtlas)
            {
                _textureLoader.Unload(index);
            }

            if (_uiMap[index % _poolSize] != -1)
            {
                _listService.OnContentUnloaded(index);
            }

            _uiMap[index % _poolSize] = -1;
        }

        private void Load(int index)
        {
            // The index is already in its slot, so nothing is requeued.
            if (_poolMap[index % _poolSize] == index)
            {
                return;
            }

            if (index >= _size)
            {
                return;
            }

            if (index < 0)
            {
                return;
            }

            // Evicts the slot's previous owner. Two indices poolSize apart share a slot, so only
            // one of them is kept.
            if (_poolMap[index % _poolSize] != -1)
            {
                Unload(_poolMap[index % _poolSize]);
            }

            _poolMap[index % _poolSize] = index;
            _toLoadList.Add(index);
        }

        public override void Destroy()
        {
            _useAtlas = false;
            _size = 0;
            if (_atlasTexture != null)
            {
                // Releases the atlas with Unity's Object.Destroy.
                Destroy(_atlasTexture);
                _atlasTexture = null;
            }

            if (_textureLoader != null)
            {
                _textureLoader.Destroy();
                _textureLoader = null;
            }

            if (_contentList != null)
            {
                _contentList.Destroy();
                _contentList = null;
            }

            if (_contentProvider != null)
            {
                _contentProvider.Destroy();
                _contentProvider = null;
            }

            enabled = false;
        }

        public override int GetSize()
        {
            return _size;
        }

        public override int GetContentSize()
        {
            return _contentSize;
        }

        public override void FindIndex(File content, UnityAction<int> indexFoundCallback)
        {
            // Only one callback is held; a later call replaces it. The answer comes back through
            // the string OnIndexFound.
            _indexFoundCallback = indexFoundCallback;
            _contentProvider.FindIndex(content, "OnIndexFound");
        }

        public override ProviderType GetProviderType()
        {
            return _contentProvider.GetProviderType();
        }

        public override void RequestNextPage(UnityAction callback)
        {
            // Providers that are not dynamic do nothing here, and the callback is not invoked.
            if (_contentProvider is IDynamicContentProvider provider)
            {
                provider.RequestMoreMetadata(callback);
            }
        }

        public override Content GetItemAtPosition(int position)
        {
            // Reads the provider's current list rather than the cached _contentList.
            return _contentProvider.GetContentList().Get(position);
        }

        public override Content[] GetScrollInfoList()
        {
            // Valid only when the provider implements IAndroidScrollInfoProvider; otherwise the
            // cast yields null.
            var scrollProvider = _contentProvider as IAndroidScrollInfoProvider;
            return scrollProvider.GetScrollAreaList();
        }
    }
}
