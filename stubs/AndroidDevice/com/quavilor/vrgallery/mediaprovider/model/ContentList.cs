// Stands in for the list object a provider's getContentList() returns (AndroidContentList wraps
// it): get(index) gives the item at that position, getSize() counts every entry (headers,
// spacers and "Back" tiles included), getContentSize() counts only the media/folder entries the
// user can open. A list never changes once made; a provider that reloads makes a new one.
using System.Collections.Generic;

namespace com.quavilor.vrgallery.mediaprovider.model
{
    public class ContentList
    {
        private readonly List<MediaItem> _items;
        private readonly int _contentSize;
        private bool _destroyed;

        public ContentList(List<MediaItem> items, int contentSize)
        {
            _items = items;
            _contentSize = contentSize;
            for (int i = 0; i < _items.Count; i++) _items[i].Index = i;
        }

        public MediaItem get(int index)
        {
            if (index < 0 || index >= _items.Count)
                throw new System.IndexOutOfRangeException("java.lang.IndexOutOfBoundsException: Index: " + index + ", Size: " + _items.Count);
            return _items[index];
        }

        public int getSize() { return _items.Count; }

        public int getContentSize() { return _contentSize; }

        public void destroy() { _destroyed = true; }

        public bool isDestroyed() { return _destroyed; }

        /// <summary>The entries (for tests and the providers themselves).</summary>
        public IReadOnlyList<MediaItem> Items { get { return _items; } }
    }
}
