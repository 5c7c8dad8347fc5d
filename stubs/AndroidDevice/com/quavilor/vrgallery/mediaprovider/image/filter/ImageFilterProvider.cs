// Stands in for vrgallery.mediaprovider.image.filter.ImageFilterProvider: the filter strip for the
// picture open in the viewer, set up with setup(id, cloudId, data, width, height, orientation). One
// "ImageFilter" item per filter the image-filter manager offers (ImageFilterManager.Filters), in
// its order, so an item's index is its FilterId; each shows the same picture (DataPath = data) with
// that filter, named by the filter's text.
// When the viewer's picture has been loaded again with a filter (LocalLoader), the strip's object
// gets "complete_filter" on "OnMessageReceived".
using System;
using AndroidDevice.Internal;
using com.quavilor.androidvrframework.imagefilter.manager;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.image.filter
{
    public class ImageFilterProvider : MediaProvider
    {
        private int _imageId;
        private string _cloudId;
        private string _data;
        private int _width, _height, _orientation;

        /// <summary>The strip currently shown (the last one that loaded its list).</summary>
        internal static WeakReference<ImageFilterProvider> Active;

        public static ImageFilterProvider create() { return new ImageFilterProvider(); }

        public void setup(int id, string cloudId, string data, int width, int height, int orientation)
        {
            _imageId = id;
            _cloudId = cloudId;
            _data = data;
            _width = width;
            _height = height;
            _orientation = orientation;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            var b = new Built();
            var filters = ImageFilterManager.Filters;
            for (int i = 0; i < filters.Length; i++)
            {
                b.Items.Add(new MediaItem("ImageFilter")
                {
                    Id = _imageId,
                    CloudId = _cloudId,
                    DisplayName = Text(filters[i]),
                    DataPath = _data,
                    MimeType = MediaInfo.MimeTypeOf(_data),
                    Width = _width,
                    Height = _height,
                    Orientation = _orientation,
                    FilterId = i
                });
            }
            b.ContentSize = b.Items.Count;
            return b;
        }

        protected override void AfterMetadataLoaded()
        {
            Active = new WeakReference<ImageFilterProvider>(this);
        }

        /// <summary>Called by the texture loader when the picture <paramref name="data"/> was loaded for display with a filter.</summary>
        internal static void OnFilteredPictureLoaded(string data)
        {
            ImageFilterProvider p;
            if (Active == null || !Active.TryGetTarget(out p) || p._data != data) return;
            p.Send("OnMessageReceived", "complete_filter");
        }
    }
}
