/*
 * Builds the Google Photos album list: an "All pictures" entry followed by one entry per album the
 * GooglePhotos helper returns. RequestAllMetadata stores the provider service, then parses at once
 * when albums are cached or a list already exists; otherwise it requests the albums first.
 * RequestMoreMetadata requests the next album page. Both request callbacks go through
 * RequestReady, which reparses the complete album array and raises OnMetadataLoaded for the first
 * load or OnSizeChanged for later pages.
 */
using System;
using System.Collections.Generic;
using Solutions.ContentManaging;
using UnityEngine;
using UnityEngine.Events;
using Models.Content.File.TexturedFile.Media.Image;
using VRGallery;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.ContentManaging.ContentList;
using Solutions.GooglePhotosAPI;
using Solutions.Platforms;

namespace Platforms.Generic
{
    public class GooglePhotosAlbumListProvider : BaseProvider, IDynamicContentProvider
    {
        public GooglePhotosAlbumListProvider()
        {
        }

        public override void RequestAllMetadata(IProviderService providerService)
        {
            mProviderService = providerService;
            if (GooglePhotos.GetAlbums() != null || mContentList != null)
            {
                ParseMetadata(false);
            }
            else
            {
                // The success flag is not consulted, so parsing runs whatever the request's
                // outcome.
                GooglePhotos.RequestAlbumListItems((bool success) => {RequestReady(false);}, !PlatformService.IsInternetAvailable());
            }
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.GooglePhotosAlbumList;
        }

        public virtual void RequestMoreMetadata(UnityAction callback = null)
        {
            GooglePhotos.RequestNextAlbumPage((bool success) => { RequestReady(true); });
        }
        
        protected void RequestReady(bool moreMetadata)
        {
            ParseMetadata(moreMetadata);
        }

        private void ParseMetadata(bool moreMetadataLoaded)
        {
            Solutions.GooglePhotosAPI.Model.GooglePhotos.Album[] albums = GooglePhotos.GetAlbums();
            List<Content> contentList = new List<Content>();
            // Fixed first entry with no data or cloud id; album indices below restart at 0, so the
            // first album also has Index 0 while sitting at list position 1.
            Solutions.ContentManaging.Models.File f = new Solutions.ContentManaging.Models.File
            {
                Index = 0, Data = null, DisplayName = "All pictures"
            };
            contentList.Add(f);

            if (albums != null)
            {
                for (int i = 0; i < albums.Length; i++)
                {
                    Solutions.ContentManaging.Models.File file = new Solutions.ContentManaging.Models.File
                    {
                        Index = i,
                        CloudId = albums[i].id,
                        DisplayName = albums[i].title
                    };
                    // Titles that are null, empty or only spaces fall back to the localized
                    // "album_no_title" text; e.g. "   " becomes "" once spaces are removed and is
                    // replaced.
                    if (string.IsNullOrEmpty(file.DisplayName) || string.Empty.Equals(file.DisplayName.Replace(" ", string.Empty)))
                    {
                        file.DisplayName = I18N.Get("album_no_title");
                    }

                    contentList.Add(file);
                }
            }
            mContentList = new GenericContentList(contentList);

            if(!moreMetadataLoaded)
            {
                mProviderService.OnMetadataLoaded();
            } 
            else
            {
                mProviderService.OnSizeChanged();
            }
        }
    }
}
