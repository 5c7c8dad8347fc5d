/*
 * Turns the Google Photos media items held by the GooglePhotos helper into the gallery's content
 * list, optionally limited to one album whose cloud id comes from the constructor.
 * RequestAllMetadata must run first, because it stores the provider service that ParseMetadata
 * later notifies. It parses at once if items are already cached; otherwise it fetches them and
 * parses in RequestReady. RequestMoreMetadata fetches the next page and reparses, then reports a
 * size change and runs the caller's callback instead of signalling a fresh load.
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
using Grid.Controllers;

public class GooglePhotosMainListProvider : Platforms.Generic.BaseProvider, IDynamicContentProvider
{
    /// <summary>
    /// Cloud id of the album to list; stays null when no file is given.
    /// </summary>
    private readonly string _albumId;

    public GooglePhotosMainListProvider(File file = null)
    {
        if (file != null)
        {
            _albumId = file.CloudId;
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        // Stops the GooglePhotos helper's running coroutines once the base teardown has run.
        GooglePhotos.StopCoroutines();
    }

    public override void RequestAllMetadata(IProviderService providerService)
    {
        mProviderService = providerService;
        // Items the helper already holds are reused, so no request is sent.
        if (GooglePhotos.GetMediaItems() != null)
        {
            ParseMetadata();
        }
        else
        {
            // The last argument is true when no internet connection is available; RequestReady
            // receives the outcome.
            GooglePhotos.RequestMediaListItems(RequestReady, _albumId, !PlatformService.IsInternetAvailable());
        }
    }

    #region IDynamicContentProvider implementation

    public virtual void RequestMoreMetadata(UnityAction callback = null)
    {
        GooglePhotos.RequestNextPage((bool success) => { ProcessNextPage(success, callback); }, _albumId);
    }

    #endregion

    /// <summary>
    /// A failed page still runs the callback, so a caller waiting on it is released even though the
    /// list is left unchanged.
    /// </summary>
    private void ProcessNextPage(bool success, UnityAction callback)
    {
        if (success)
        {
            ParseMetadata(callback, true);
        }
        else
        {
            if (callback != null) callback();
        }
    }

    /// <summary>
    /// Rebuilds the whole content list from every item GetMediaItems returns, replacing
    /// mContentList rather than appending to it; moreMetadataLoaded picks which provider-service
    /// event is raised.
    /// </summary>
    protected virtual void ParseMetadata(UnityAction callback = null, bool moreMetadataLoaded = false)
    {
        Solutions.GooglePhotosAPI.Model.GooglePhotos.MediaItem[] mediaItems = GooglePhotos.GetMediaItems();
        List<Content> contentList = new List<Content>();

        if (mediaItems != null)
        {
            for (int i = 0; i < mediaItems.Length; i++)
            {
                TexturedFile file = null;
                if (mediaItems[i].mimeType.Contains("image"))
                {
                    file = new Image
                    {
                        Index = i,
                        Data = mediaItems[i].baseUrl,
                        CloudId = mediaItems[i].id,
                        MimeType = mediaItems[i].mimeType,
                        Width = Convert.ToInt32(mediaItems[i].mediaMetadata.width),
                        Height = Convert.ToInt32(mediaItems[i].mediaMetadata.height),
                        FilterId = FilterController.GetInstance().GetFilterIdIn(mediaItems[i].id),
                        DisplayName = mediaItems[i].filename
                    };
                }
                else if (mediaItems[i].mimeType.Contains("video"))
                {
                    file = new Video
                    {
                        Index = i,
                        Data = mediaItems[i].baseUrl,
                        CloudId = mediaItems[i].id,
                        MimeType = mediaItems[i].mimeType,
                        Width = Convert.ToInt32(mediaItems[i].mediaMetadata.width),
                        Height = Convert.ToInt32(mediaItems[i].mediaMetadata.height),
                        FilterId = FilterController.GetInstance().GetFilterIdIn(mediaItems[i].id),
                        DisplayName = mediaItems[i].filename
                    };
                }

                // An item whose mime type contains neither "image" nor "video" adds null here, so
                // list positions keep matching Index; e.g. items [image, audio, video] give [Image
                // 0, null, Video 2].
                contentList.Add(file);
            }
        }

        mContentList = new GenericContentList(contentList);

        if (!moreMetadataLoaded)
        {
            mProviderService.OnMetadataLoaded();
        }
        else
        {
            mProviderService.OnSizeChanged();
            if (callback != null) callback();
        }
    }

    protected void RequestReady(bool success)
    {
        if (success)
        {
            ParseMetadata();
        }
        else
        {
            // A failed initial request throws UnityException rather than reporting an empty list.
            throw new UnityException();
        }
    }

    public override ProviderType GetProviderType()
    {
        return ProviderType.GooglePhotosMainList;
    }
}
