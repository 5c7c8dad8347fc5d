/*
 * Builds a story's content list for the editor. GetDataPath copies the story and returns the
 * folder of its Data path. RequestAllMetadata then places that copy and three Empty entries ahead
 * of the folder's .jpg items, and pads the list with Empty entries up to index 11. GetDataPath
 * must have run before RequestAllMetadata, because only GetDataPath sets _story.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Models.Content.File.TexturedFile.Media.Image;
using UnityEngine;
using VRGallery;

namespace Platforms.UnityEditor.Providers
{
    public class EditorStoryContentListProvider : EditorBaseProvider
    {
        private Story _story;

        public EditorStoryContentListProvider(Content content) : base(content)
        {

        }

        protected override string GetDataPath(Content content)
        {
            // A direct cast, so content that is not a Story throws InvalidCastException.
            var story = (Story) content;

            // Only DisplayName, StartTime, EndTime and Data are copied into the new Story that
            // heads the list.
            _story = new Story
            {
                DisplayName = story.DisplayName,
                StartTime = story.StartTime,
                EndTime = story.EndTime,
                Data = story.Data
            };

            return Path.GetDirectoryName(_story.Data);
        }

        public override void RequestAllMetadata(IProviderService providerService)
        {
            // The story and three Empty entries are added before the base request runs.
            ElementsList.Add(_story);

            for (var i = 0; i < 3; i++)
            {
                ElementsList.Add(new Empty());
            }

            base.RequestAllMetadata(providerService);

            // Starts at the current count, or at 8 if the list is longer, and inserts Empty at
            // each index up to 11. With 6 entries, Empty fills slots 6 to 11. With 8 or more, four
            // Empty entries are pushed in at 8 to 11, ahead of later items. The start never
            // exceeds the count, so each Insert index is valid.
            for (var i = Mathf.Min(8, ElementsList.Count); i < 12; i++)
            {
                ElementsList.Insert(i, new Empty());
            }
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
            return Directory.GetFiles(filesDataPath, "*.jpg");
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.StoryContent;
        }
    }
}
