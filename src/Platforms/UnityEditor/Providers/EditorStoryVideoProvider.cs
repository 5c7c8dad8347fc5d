/*
 * Supplies the editor's story video list. GetDataPath moves from the story's File to its parent
 * folder, GetPathList lists the .mp4 files there, and Parse wraps each one as a Video.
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
    /// Lists the .mp4 files beside the story file given as context.
    /// </summary>
    public class EditorStoryVideoProvider : EditorBaseProvider
    {
        public EditorStoryVideoProvider(Content content) : base(content)
        {
        }
        
        protected override string GetDataPath(Content content)
        {
            var file = (Solutions.ContentManaging.Models.File)content;

            // Parent directory of the File's path; a non-File context throws InvalidCastException.
            return Path.GetDirectoryName(file.Data);
        }

        /// <summary>
        /// The index is not used; only the name and path are kept.
        /// </summary>
        protected override Content Parse(int index, string path, string name)
        {
            var video = new Video
            {
                DisplayName = name,
                Data = path
            };

            return video;
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            // Only top-level files are listed, and this pattern does not match .mp4.jpg
            // thumbnails, because their names end in .jpg.
            return Directory.GetFiles(filesDataPath, "*.mp4");
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.StoryVideoList;
        }
    }
}
