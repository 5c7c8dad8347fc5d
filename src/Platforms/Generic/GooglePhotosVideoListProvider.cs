/*
 * Narrows the Google Photos main list to videos only, reusing its loading and paging but replacing
 * ParseMetadata with a video filter and finding items by display name.
 */
using System;
using System.Collections.Generic;
using Solutions.ContentManaging;
using UnityEngine;
using UnityEngine.Events;
using Models.Content.File.TexturedFile.Media.Image;
using VRGallery;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.ContentList;
using Solutions.GooglePhotosAPI;
using Solutions.Platforms;

namespace Platforms.Generic
{
    public class GooglePhotosVideoListProvider : GooglePhotosViewerListProvider
    {
        public GooglePhotosVideoListProvider() : base()
        {
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.GooglePhotosVideoList;
        }

        #region IDynamicContentProvider implementation

        /// <summary>
        /// Same lookup as the viewer list: by display name, with the callback argument not used.
        /// </summary>
        public override void FindIndex(Solutions.ContentManaging.Models.File content, string callback)
        {
            GenericContentList genericContentList = mContentList as GenericContentList;
            mProviderService.OnIndexFound(genericContentList.GetIndexByDisplayName(content.DisplayName));
        }
        #endregion

        /// <summary>
        /// Every call, including the one after a next page, raises OnMetadataLoaded and never runs
        /// the callback that ProcessNextPage hands in.
        /// </summary>
        protected override void ParseMetadata(UnityAction requestUntilItem = null, bool moreMetadataLoaded = false)
        {
            Solutions.GooglePhotosAPI.Model.GooglePhotos.MediaItem[] mediaItems = GooglePhotos.GetMediaItems();
            List<Solutions.ContentManaging.Models.Content> contentList = new List<Solutions.ContentManaging.Models.Content>();

            if (mediaItems != null)
            {
                for (int i = 0; i < mediaItems.Length; i++)
                {
                    // Index keeps the item's position in the full array, so indices skip non-video
                    // items; e.g. [image, video, video] yields videos with Index 1 and 2 at list
                    // positions 0 and 1.
                    if (mediaItems[i].mimeType.Contains("video"))
                    {
                        // Unlike the main list, no FilterId is set on these videos.
                        Video file = new Video
                        {
                            Index = i,
                            Data = mediaItems[i].baseUrl,
                            CloudId = mediaItems[i].id,
                            MimeType = mediaItems[i].mimeType,
                            Width = Convert.ToInt32(mediaItems[i].mediaMetadata.width),
                            Height = Convert.ToInt32(mediaItems[i].mediaMetadata.height),
                            DisplayName = mediaItems[i].filename
                        };
                        contentList.Add(file);
                    }
                }
            }

            mContentList = new GenericContentList(contentList);
            mProviderService.OnMetadataLoaded();
        }
    }
}
