/*
 * Lists the .jpg files that sit beside a given File as recommended content. A Back entry is added
 * ahead of the base metadata request. Names ending in ".mp4.jpg" become Video entries and all
 * others become Image entries.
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
    public class EditorRecommendedContentProvider : EditorBaseProvider
    {
        public EditorRecommendedContentProvider(Content content) : base(content)
        {
        }

        protected override string GetDataPath(Content content)
        {
            // A direct cast, so content that is not a File throws InvalidCastException.
            var file = (Solutions.ContentManaging.Models.File)content;

            // Returns the folder containing the file, so its sibling images are listed rather than
            // the file itself.
            return Path.GetDirectoryName(file.Data);
        }

        public override void RequestAllMetadata(IProviderService providerService)
        {
            // Back is added before the base request runs, so it sits ahead of any entries that
            // call appends.
            ElementsList.Add(new VRGallery.Back { DisplayName = "Back" });
            
            base.RequestAllMetadata(providerService);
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

            var image = new Models.Content.File.TexturedFile.Media.Image.Image { DisplayName = name, Data = path };

            return image;
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            UnityEngine.Debug.Log(filesDataPath);
            return Directory.GetFiles(filesDataPath, "*.jpg");
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.RecommendedContentList;
        }
    }
}
