/*
 * Lists the .mp4 files in the folder that the given content's Data points to, as Video entries
 * holding each file's name and full path. Unlike the main album list, it reads the video files
 * themselves instead of their .jpg thumbnails.
 */
using System.Collections.Generic;
using System.IO;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using VRGallery;
using File = Solutions.ContentManaging.Models.File;

namespace Platforms.UnityEditor.Providers
{
    public class EditorAlbumVideoProvider : EditorBaseProvider
    {
        public EditorAlbumVideoProvider(Content content) : base(content)
        {
        }

        protected override string GetDataPath(Content content)
        {
            // Content that is null or not a File fails here.
            File file = (File) content;
            return file.Data;
        }

        protected override Content Parse(int index, string path, string name)
        {
            // Index is not taken from the index argument.
            var video = new Video();
            video.DisplayName = name;
            video.Data = path;
            return video;
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            // Only .mp4 files directly in the folder are listed, not files in subfolders.
            return Directory.GetFiles(filesDataPath, "*.mp4");
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.AlbumVideoList;
        }
    }
}
