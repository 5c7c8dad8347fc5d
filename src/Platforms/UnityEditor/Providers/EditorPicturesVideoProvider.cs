/*
 * Lists the .mp4 files in the folder named by a File's Data path and turns each one into a Video
 * entry for the editor's pictures video list.
 */
using System.Collections.Generic;
using System.IO;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.UnityEditor.Providers
{
    public class EditorPicturesVideoProvider : EditorBaseProvider
    {
        public EditorPicturesVideoProvider(Content content) : base(content)
        {
        }

        protected override string GetDataPath(Content content)
        {
            // A direct cast, so content that is not a File throws InvalidCastException.
            var file = (Solutions.ContentManaging.Models.File)content;

            return file.Data;
        }

        protected override Content Parse(int index, string path, string name)
        {
            // The file name and full path are carried over unchanged; the index is not used.
            var video = new Video
            {
                DisplayName = name,
                Data = path
            };

            return video;
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            return Directory.GetFiles(filesDataPath, "*.mp4");
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.PicturesVideoList;
        }
    }
}
