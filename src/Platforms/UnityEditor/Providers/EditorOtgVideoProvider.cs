/*
 * Lists the .mp4 files of a folder as Video entries for the editor. It uses the File's Data path,
 * or the root storage folder under the project when the content is not a File.
 */
using System.Collections.Generic;
using System.IO;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;

namespace Platforms.UnityEditor.Providers
{
    public class EditorOtgVideoProvider : EditorBaseProvider
    {
        public EditorOtgVideoProvider(Content content) : base(content)
        {
        }
        
        protected override string GetDataPath(Content content)
        {
            var file = content as Solutions.ContentManaging.Models.File;
            if (file == null)
            {
                // Non-File content, including null, falls back to the storage folder two levels
                // above the Unity data path.
                return UnityEngine.Application.dataPath + "/../../VRGallery_Desktop/Storage/USB";
            }

            return file.Data;
        }

        protected override Content Parse(int index, string path, string name)
        {
            // Every listed path is an .mp4, so each one becomes a Video named after the file.
            var video = new VRGallery.Video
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
            return ProviderType.UsbVideos;
        }
    }
}
