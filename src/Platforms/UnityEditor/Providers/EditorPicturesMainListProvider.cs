/*
 * Lists the .jpg files of a File's Data folder as Image or Video entries. It then interleaves
 * fixed ClusterInfo headers, plus Empty spacers when the list is large, into ElementsList after
 * the base metadata request.
 */
using System.Collections.Generic;
using System.IO;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.UnityEditor.Providers
{
    public class EditorPicturesMainListProvider : EditorBaseProvider
    {
        public EditorPicturesMainListProvider(Content content) : base(content)
        {
        }

        protected override string GetDataPath(Content content)
        {
            // A direct cast, so content that is not a File throws InvalidCastException.
            var file = (Solutions.ContentManaging.Models.File)content;

            return file.Data;
        }

        public override void RequestAllMetadata(IProviderService providerService)
        {
            base.RequestAllMetadata(providerService);

            // An empty list gets no headers at all.
            if (ElementsList.Count <= 0)
            {
                return;
            }

            // previousCount is the size before any inserts; it decides whether spacers and the
            // fourth header are added.
            var previousCount = ElementsList.Count;

            ElementsList.Insert(0, new ClusterInfo { Location = "Seoul", DateTakenInString = "May, 18 - 2018" });

            if (previousCount > 24)
            {
                ElementsList.Insert(1, new Empty());
            }

            // Positions are computed from the count at that moment, rounding down to a multiple of
            // 8. With 32 prior items, the headers land at 0, 8, 16 and 24, each followed by an
            // Empty. With 8 prior items, they land at 0, 2 and 4, and the method stops before
            // Tokyo.
            ElementsList.Insert(ElementsList.Count / 8 * 2, new ClusterInfo { Location = "London", DateTakenInString = "July, 16 - 2018"});
            if (previousCount > 24)
            {
                // The count is one higher after the header insert, so subtracting one recomputes
                // the header's slot and places the Empty right after it.
                ElementsList.Insert((ElementsList.Count - 1) / 8 * 2 + 1, new Empty());
            }

            ElementsList.Insert(ElementsList.Count / 8 * 4, new ClusterInfo { Location = "Beijing", DateTakenInString = "August, 19 - 2018"});
            if (previousCount > 24)
            {
                ElementsList.Insert((ElementsList.Count - 1) / 8 * 4 + 1, new Empty());
            }

            // Lists of eight or fewer items get only three headers.
            if (previousCount <= 8)
            {
                return;
            }

            ElementsList.Insert(ElementsList.Count / 8 * 6, new ClusterInfo { Location = "Tokyo", DateTakenInString = "October, 15 - 2018"});
            if (previousCount > 24)
            {
                ElementsList.Insert((ElementsList.Count - 1) / 8 * 6 + 1, new Empty());
            }
        }

        protected override Content Parse(int index, string path, string name)
        {
            // A ".mp4.jpg" name marks a video thumbnail, so the entry is a Video; any other .jpg
            // becomes an Image.
            if (name.EndsWith(".mp4.jpg"))
            {
                var video = new Video
                {
                    DisplayName = name,
                    Data = path
                };

                return video;
            }
            
            var image = new Models.Content.File.TexturedFile.Media.Image.Image { DisplayName = name, Data = path };

            return image;
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            return Directory.GetFiles(filesDataPath, "*.jpg");
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.PicturesMainList;
        }
    }
}
