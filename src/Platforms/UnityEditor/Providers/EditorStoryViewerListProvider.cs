/*
 * Feeds the editor viewer for a story. From a File inside the story folder, GetDataPath yields
 * that folder, GetPathList lists its .jpg files, and Parse turns each one into a Video or an Image
 * by name.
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
    /// Viewer over the .jpg files in the folder of the given story file.
    /// </summary>
    public class EditorStoryViewerListProvider : EditorBaseProvider
    {
        public EditorStoryViewerListProvider(Content content) : base(content)
        {
        }

        protected override string GetDataPath(Content content)
        {
            var file = (Solutions.ContentManaging.Models.File)content;

            // Lists the file's parent directory; a non-File context throws InvalidCastException.
            return Path.GetDirectoryName(file.Data);
        }

        protected override Content Parse(int index, string path, string name)
        {
            // A name ending in .mp4.jpg marks a video thumbnail, so the Video's Data is the
            // thumbnail path. Because the comparison is case-sensitive, clip.MP4.JPG becomes an
            // Image.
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
            // Only files directly in the story folder are listed; nested folders are not searched.
            return Directory.GetFiles(filesDataPath, "*.jpg");
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.StoryViewerList;
        }
    }
}
