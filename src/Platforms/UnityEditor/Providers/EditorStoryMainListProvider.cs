/*
 * Builds the editor's story list from the fixed Stories test folder. Each subdirectory becomes a
 * Story with its first .jpg as Data.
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
    /// One Story per subdirectory of the Stories test folder, with fixed sample dates.
    /// </summary>
    public class EditorStoryMainListProvider : EditorBaseProvider
    {
        public EditorStoryMainListProvider(Content content) : base(content)
        {
        }

        protected override string GetDataPath(Content content)
        {
            // The context is ignored, so every instance lists the same folder.
            return UnityEngine.Application.dataPath + "/../../VRGallery_Desktop/Stories";
        }

        protected override Content Parse(int index, string path, string name)
        {
            // Every Story gets the same StartTime and EndTime strings. Data is null when the
            // subfolder holds no .jpg, and the index is not stored.
            var story = new Story
            {
                DisplayName = name,
                StartTime = "Sept 9, 2017",
                EndTime = "Oct 9, 2017",
                Data = Directory.GetFiles(path, "*.jpg").FirstOrDefault()
            };

            return story;
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            return Directory.GetDirectories(filesDataPath);
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.Story;
        }
    }
}
