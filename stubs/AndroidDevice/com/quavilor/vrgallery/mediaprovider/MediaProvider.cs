// Stands in for the common base of the media provider's Java provider classes (the part every
// class AndroidBaseProvider creates answers):
//   create()                                   (static, on each concrete class) a new provider
//   startListenProviderChanges()               rebuild when MediaStore reports a change (MediaStore.NotifyChange)
//   getId()                                    this provider's id (texture results carry it back)
//   requestAllMetadata(go, loaded, additional, sizeChanged)
//                                              builds the list from the files, then reports `loaded` ("")
//                                              to `go` — and, for providers with scroll areas, the scroll
//                                              callback ("") right after
//   loadAdditionalMetadata(index)              reports `additional` with the index
//   findIndex(callback, data)                  reports `callback` with the index of the entry whose data
//                                              path is `data` (no report when there is none)
//   getContentList()                           the current list (see ContentList)
//   setSortOptions(sortBy, order)              the app's SortBy (Name 0, Type 1, Time 2, Size 3) and
//                                              Order (Ascending 0, Descending 1); rebuilds a loaded list
//   setScrollCallback(name) / getScrollArray() scroll areas ("ScrollAreaInfo" items) of grids that have them
// When a rebuild changes the list, `sizeChanged` is reported with the new size.
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;
using com.unity3d.player;

namespace com.quavilor.vrgallery.mediaprovider
{
    public abstract class MediaProvider
    {
        private static int _counter;
        private static readonly List<WeakReference<MediaProvider>> Listening = new List<WeakReference<MediaProvider>>();

        static MediaProvider()
        {
            MediaStore.Changed += OnStoreChanged;
        }

        private readonly string _id;
        protected string GameObjectName;
        protected string MetadataLoadedCallback;
        protected string AdditionalMetadataCallback;
        protected string SizeChangedCallback;
        protected string ScrollCallback;
        protected int SortBy = MediaStore.SortByTime;
        protected int Order = MediaStore.OrderDescending;
        protected bool Requested;
        private ContentList _list = new ContentList(new List<MediaItem>(), 0);
        private MediaItem[] _scrollAreas;
        private string _signature = string.Empty;

        protected MediaProvider()
        {
            _id = GetType().Name + "@" + System.Threading.Interlocked.Increment(ref _counter);
        }

        public string getId() { return _id; }

        public void startListenProviderChanges()
        {
            lock (Listening) Listening.Add(new WeakReference<MediaProvider>(this));
        }

        public void stopListenProviderChanges()
        {
            lock (Listening) Listening.RemoveAll(w => { MediaProvider p; return !w.TryGetTarget(out p) || p == this; });
        }

        public void requestAllMetadata(string gameObject, string metadataLoaded, string additionalMetadata, string sizeChanged)
        {
            GameObjectName = gameObject;
            MetadataLoadedCallback = metadataLoaded;
            AdditionalMetadataCallback = additionalMetadata;
            SizeChangedCallback = sizeChanged;
            Requested = true;
            Rebuild();
            Send(MetadataLoadedCallback, string.Empty);
            if (ScrollCallback != null) Send(ScrollCallback, string.Empty);
            AfterMetadataLoaded();
        }

        public void loadAdditionalMetadata(int index)
        {
            Send(AdditionalMetadataCallback, index.ToString());
        }

        public virtual void findIndex(string callback, string data)
        {
            if (data == null) return;
            // A story or subcategory tile shares its picture's path; the media entry itself wins.
            var items = _list.Items;
            int found = -1;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].DataPath == null || items[i].DataPath != data) continue;
                if (items[i].Classz != "Story" && items[i].Classz != "SubCategory") { found = i; break; }
                if (found < 0) found = i;
            }
            if (found >= 0) Send(callback, found.ToString());
        }

        public ContentList getContentList() { return _list; }

        public void setSortOptions(int sortBy, int order)
        {
            SortBy = sortBy;
            Order = order;
            if (Requested) RebuildAndNotify();
        }

        public void setScrollCallback(string callback)
        {
            ScrollCallback = callback;
        }

        public MediaItem[] getScrollArray()
        {
            return _scrollAreas;
        }

        public void destroy()
        {
            stopListenProviderChanges();
            Requested = false;
        }

        // ------------------------------------------------------------ for the concrete providers

        /// <summary>The result of one build: the entries and how many of them are content.</summary>
        protected sealed class Built
        {
            public List<MediaItem> Items = new List<MediaItem>();
            public int ContentSize;
            public List<MediaItem> ScrollAreas;
        }

        protected abstract Built Build();

        /// <summary>Runs after the loaded callbacks were queued (DLNA providers add their status message here).</summary>
        protected virtual void AfterMetadataLoaded() { }

        protected void Send(string method, string message)
        {
            if (string.IsNullOrEmpty(GameObjectName) || string.IsNullOrEmpty(method)) return;
            UnityPlayer.UnitySendMessage(GameObjectName, method, message);
        }

        protected void Rebuild()
        {
            var built = Build();
            _list = new ContentList(built.Items, built.ContentSize);
            _scrollAreas = built.ScrollAreas == null ? null : built.ScrollAreas.ToArray();
            _signature = Signature(built.Items);
        }

        /// <summary>Rebuilds; when the entries changed, reports the new size with the size-changed callback.</summary>
        protected void RebuildAndNotify()
        {
            var old = _signature;
            Rebuild();
            if (old != _signature)
            {
                Send(SizeChangedCallback, _list.getSize().ToString());
                if (ScrollCallback != null) Send(ScrollCallback, string.Empty);
            }
        }

        private static string Signature(List<MediaItem> items)
        {
            return string.Join("\n", items.Select(i => i.Classz + "|" + i.DataPath + "|" + i.DisplayName + "|" + i.Width + "x" + i.Height));
        }

        private static void OnStoreChanged()
        {
            List<MediaProvider> live = new List<MediaProvider>();
            lock (Listening)
            {
                Listening.RemoveAll(w => { MediaProvider p; return !w.TryGetTarget(out p); });
                foreach (var w in Listening)
                {
                    MediaProvider p;
                    if (w.TryGetTarget(out p) && p.Requested) live.Add(p);
                }
            }
            foreach (var p in live) p.RebuildAndNotify();
        }

        /// <summary>A text of the app's resources (what the Java side reads with getString(R.string.…)).</summary>
        protected static string Text(string key)
        {
            var s = UnityPlayer.currentActivity.getString(key);
            return string.IsNullOrEmpty(s) ? key : s;
        }

        protected static Built MediaOnly(IEnumerable<MediaRecord> records)
        {
            var b = new Built();
            foreach (var r in records) b.Items.Add(MediaItem.FromRecord(r));
            b.ContentSize = b.Items.Count;
            return b;
        }

        protected static MediaItem Empty()
        {
            return new MediaItem("Empty");
        }
    }
}
