/*
 * Turns each subfolder of the File context's folder into a SubCategory for the editor's
 * recommended main list, using the first .jpg inside as the item's Data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.UnityEditor.Providers
{
    /// <summary>
    /// One SubCategory per recommended subfolder; the subfolder index is used as both BucketId and
    /// GroupId.
    /// </summary>
    public class EditorRecommendedMainProvider : EditorBaseProvider
    {
        public EditorRecommendedMainProvider(Content content) : base(content)
        {
        }

        protected override string GetDataPath(Content content)
        {
            // A context that is not a File throws InvalidCastException on this cast.
            var file = (Solutions.ContentManaging.Models.File)content;

            return file.Data;
        }

        protected override Content Parse(int index, string path, string name)
        {
            // Data is null when the subfolder has no .jpg, since FirstOrDefault yields null on an
            // empty array. Which .jpg counts as first depends on the order GetFiles returns.
            var subCategory = new SubCategory
            {
                DisplayName = name,
                BucketId = index,
                GroupId = index,
                Data = Directory.GetFiles(path, "*.jpg").FirstOrDefault()
            };

            return subCategory;
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            return Directory.GetDirectories(filesDataPath);
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.RecommendedMainList;
        }
    }
}
