/*
 * Lists a USB-style folder for the editor. The result mixes subfolders with .jpg files, and each
 * entry becomes a Folder, Video or Image. If the content is not a File, the root storage folder
 * under the project is used; otherwise the file's own Data path is listed.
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
    public class EditorOtgMainListProvider : EditorBaseProvider
    {
        public EditorOtgMainListProvider(Content content) : base(content)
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
            // GetPathList returns directories as well as files, so entries are told apart by file
            // attributes before looking at the name.
            var attr = System.IO.File.GetAttributes(path);
            if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
            {
                var folder = new Folder();
                folder.Data = path;
                folder.BucketId = index;
                folder.DisplayName = name;
                // ItemCount counts only .jpg files directly inside the folder, not in subfolders.
                folder.ItemCount = Directory.GetFiles(path, "*.jpg").Length;
                return folder;
            }

            // A name such as "clip.mp4.jpg" marks a thumbnail that stands for a video, so it
            // becomes a Video rather than an Image.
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
            var list = new List<string>();
            // Directories are added before files, so folders come first in the list.
            list.AddRange(Directory.GetDirectories(filesDataPath));
            list.AddRange(Directory.GetFiles(filesDataPath, "*.jpg"));
            return list;
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.Usb;
        }
    }
}
