/*
 * Lists Google Photos videos from the helper's separate video item store and can page forward
 * until a requested item appears. RequestAllMetadata parses cached videos, requests them when
 * authenticated, or only logs when not, in which case no load event is raised. Every fetch ends in
 * ParseMetadata, which rebuilds the whole list; with a requestUntilItem action it raises
 * OnSizeChanged and runs the action, otherwise it raises OnMetadataLoaded. FindIndex and its
 * callbacks share _content and _foundIndex between the lookup and the asynchronous page reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using UnityEngine.Events;
using Models.Content.File.TexturedFile.Media.Image;
using VRGallery;
using Solutions.ContentManaging.Interfaces;
using Solutions.GooglePhotosAPI;
using Solutions.Platforms;

namespace Platforms.Generic
{
	/// <summary>
	/// This Provider handles the Video access to Google Photos.
	/// </summary>
	public class OldGooglePhotosVideoListProvider : BaseProvider, IDynamicContentProvider
    {
        /// <summary>
        /// Last index found for _content; -1 when its cloud id is not in the list.
        /// </summary>
        private int _foundIndex;
        /// <summary>
        /// Item being searched for, kept so OnIndexFound can look it up again after the page
        /// arrives; a second FindIndex before the reply replaces it.
        /// </summary>
        private Solutions.ContentManaging.Models.File _content;

        public OldGooglePhotosVideoListProvider ()
        {
        }

        public override void RequestAllMetadata(IProviderService providerService)
        {
            mProviderService = providerService;
            if (GooglePhotos.GetVideoMediaItems() != null)
            {
                ParseMetadata();
            }
            else if (GooglePhotos.Authenticated)
            {
                GooglePhotos.RequestVideoListItems(RequestReady);
            }
            else
            {
                Debug.Log("Not Authenticated");
            }
        }

        public void RequestMoreMetadata(UnityAction callback = null)
        {
            // The caller's callback is not passed on; the reply reparses through RequestReady,
            // which raises OnMetadataLoaded again rather than OnSizeChanged.
            GooglePhotos.RequestNextVideoPage(RequestReady, null);
        }

        private void RequestReady(bool success)
        {
            if (success)
            {
                ParseMetadata();
            }
            else
            {
                // A failed page keeps the items already fetched, so loading still ends.
                ParseMetadata();
            }
        }

        /// <summary>
        /// Passing requestUntilItem marks a paging step for a lookup; loadOnRequest, if given, runs
        /// before it.
        /// </summary>
        private void ParseMetadata(UnityAction requestUntilItem = null, UnityAction loadOnRequest = null)
        {
            Solutions.GooglePhotosAPI.Model.GooglePhotos.MediaItem[] mediaItems = GooglePhotos.GetVideoMediaItems();
            List<Solutions.ContentManaging.Models.Content> contentList = new List<Solutions.ContentManaging.Models.Content>();

            if (mediaItems != null)
            {
                for (int i = 0; i < mediaItems.Length; i++)
                {
                    Solutions.ContentManaging.Models.TexturedFile file = new Video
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

            mContentList = new GenericContentList(contentList);

            if (requestUntilItem != null)
            {
                mProviderService.OnSizeChanged();
                if (loadOnRequest != null) loadOnRequest();
                requestUntilItem();
            }
            else
            {
                mProviderService.OnMetadataLoaded();
            }
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.GooglePhotosVideoList;
        }

        #region IDynamicContentProvider implementation

        public void FindIndex(Solutions.ContentManaging.Models.File content, string callback)
        {
            GenericContentList genericContentList = (GenericContentList)mContentList;
            _content = content;
            // Matches by cloud id, unlike the display-name lookup of the other Google Photos
            // providers.
            _foundIndex = genericContentList.GetIndexById(_content.CloudId);

            if (_foundIndex == -1)
            {
                // Only one further page is fetched per lookup, with the searched id passed along
                // in the request.
                GooglePhotos.RequestNextVideoPage((RequestUntilItem), content.CloudId);
            }
            else
            {
                mProviderService.OnIndexFound(_foundIndex);
            }
        }
        
        private void RequestUntilItem(bool success)
        {
            if (success)
            {
                ParseMetadata(OnIndexFound);
            }
            else
            {
                // Without the next page the id is looked up in the items already fetched.
                ParseMetadata(OnIndexFound);
            }
        }

        private void OnIndexFound()
        {
            GenericContentList genericContentList = (GenericContentList)mContentList;
            // Looks the item up again in the rebuilt list; if it is still missing, -1 is reported.
            _foundIndex = genericContentList.GetIndexById(_content.CloudId);
            mProviderService.OnIndexFound(_foundIndex);
        }

        #endregion
    }
}
