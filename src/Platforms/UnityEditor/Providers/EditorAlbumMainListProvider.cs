/*
 * Lists the pictures in the folder that the given content's Data points to. GetDataPath gives that
 * folder, GetPathList gives its .jpg files, and Parse makes one Image or Video entry from each
 * file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Models.Content.File.TexturedFile.Media.Image;
using VRGallery;
using File = Solutions.ContentManaging.Models.File;

namespace Platforms.UnityEditor.Providers
{
    public class EditorAlbumMainListProvider : EditorBaseProvider
    {
        public EditorAlbumMainListProvider(Content content) : base (content)
        {
        }

        protected override string GetDataPath(Content content)
        {
            // A content that is not a File makes this cast throw. A null content passes the cast
            // and then fails on Data.
            File file = (File) content;
            return file.Data;
        }

        protected override Content Parse(int index, string path, string name)
        {
            // Only files ending in ".mp4.jpg" are treated as video thumbnails. Every other .jpg is
            // an Image.
            if (name.EndsWith(".mp4.jpg"))
            {
                // Only DisplayName and Data are set. The index argument is not used, so Index
                // keeps its default.
                var v = new Video();
                v.DisplayName = name;
                v.Data = path;
                return v;
            }
            else
            {
                var img = new Image();
                img.DisplayName = name;
                img.Data = path;
                return img;
            }
        }

        /// <summary>
        /// Directory.GetFiles throws if the folder is missing and returns files in no guaranteed
        /// order.
        /// </summary>
        protected override IList<string> GetPathList(string filesDataPath)
        {
            // Only .jpg files are listed, so video entries show their thumbnail images.
            return Directory.GetFiles(filesDataPath, "*.jpg");
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.AlbumMainList;
        }
    }
}
