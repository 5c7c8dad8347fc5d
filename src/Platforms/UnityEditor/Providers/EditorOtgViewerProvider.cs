/*
 * Lists the .jpg files of a folder for the editor's viewer. Names ending in ".mp4.jpg" become
 * Video entries and all others become Image entries. The folder is the File's Data path, or the
 * root storage folder under the project when the content is not a File.
 */
using System.Collections.Generic;
using System.IO;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Models.Content.File.TexturedFile.Media.Image;
using VRGallery;

namespace Platforms.UnityEditor.Providers
{
    public class EditorOtgViewerProvider : EditorBaseProvider
    {
        public EditorOtgViewerProvider(Content content) : base(content)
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

            var image = new Models.Content.File.TexturedFile.Media.Image.Image
                {DisplayName = name, Data = path};
            
            return image;
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            // Only files directly in the folder are listed; subfolders are not searched.
            return Directory.GetFiles(filesDataPath, "*.jpg");
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.UsbViewer;
        }
    }
}
