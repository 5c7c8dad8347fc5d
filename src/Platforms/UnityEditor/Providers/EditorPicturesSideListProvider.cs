/*
 * Builds the album column for the editor. The base class receives a fixed folder path, GetPathList
 * turns it into subdirectory paths, and Parse maps each one, with its index and name, to a Folder
 * entry.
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
    /// Side list of picture albums: one Folder per subdirectory of the fixed Pictures test folder.
    /// </summary>
    public class EditorPicturesSideListProvider : EditorBaseProvider
    {
        public EditorPicturesSideListProvider(Content content) : base(content)
        {
        }

        /// <summary>
        /// The context is ignored, so every instance lists the same folder whatever Content it was
        /// built with.
        /// </summary>
        protected override string GetDataPath(Content content)
        {
            return UnityEngine.Application.dataPath + "/../../VRGallery_Desktop/Pictures";
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            return Directory.GetDirectories(filesDataPath);
        }

        protected override Content Parse(int index, string path, string name)
        {
            var folder = new Folder();
            folder.Data = path;
            // BucketId is simply the position index that Parse receives.
            folder.BucketId = index;
            folder.DisplayName = name;
            // Counts only top-level .jpg files in each album.
            folder.ItemCount = Directory.GetFiles(path, "*.jpg").Length;
            return folder;
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.PicturesSideList;
        }
    }
}
