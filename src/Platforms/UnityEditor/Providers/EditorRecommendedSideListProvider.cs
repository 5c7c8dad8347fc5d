/*
 * Lists the recommended sets for the editor's side column. The path comes from a fixed test
 * folder, each subdirectory becomes a Folder, and its index and .jpg count travel with it.
 */
using System.Collections.Generic;
using System.IO;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.UnityEditor.Providers
{
    /// <summary>
    /// Side list of recommended sets: one Folder per subdirectory of the fixed Recommended test
    /// folder.
    /// </summary>
    public class EditorRecommendedSideListProvider : EditorBaseProvider
    {
        public EditorRecommendedSideListProvider(Content content) : base(content)
        {
        }

        /// <summary>
        /// The context is ignored, so the list is the same whatever Content the provider was built
        /// with.
        /// </summary>
        protected override string GetDataPath(Content content)
        {
            return UnityEngine.Application.dataPath + "/../../VRGallery_Desktop/Recommended";
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            return Directory.GetDirectories(filesDataPath);
        }

        protected override Content Parse(int index, string path, string name)
        {
            var folder = new Folder();
            folder.Data = path;
            folder.BucketId = index;
            folder.DisplayName = name;
            // ItemCount covers top-level .jpg files only; nested folders and .mp4 files are not
            // counted.
            folder.ItemCount = Directory.GetFiles(path, "*.jpg").Length;
            return folder;
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.RecommendedSideList;
        }
    }
}
