/*
 * Builds gallery content from the media entries Cfg.GetMedias returns instead of from a cloud
 * service. MockedAlbumListProvider keeps images and videos, points non-local videos at a .jpg
 * preview beside the file, and records each kept entry's view mode in PlayerPrefs. Everything
 * loads synchronously and OnMetadataLoaded is raised once. The viewer subclass only changes the
 * provider type, while the video subclass keeps videos alone and uses their data path directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Models.Content.File.TexturedFile.Media.Image;
using VRGallery;
 
namespace Platforms.Generic
{
    public class MockedAlbumListProvider: BaseProvider
    {
        public MockedAlbumListProvider()
        {
        }

        public override void RequestAllMetadata(IProviderService providerService)
        {
            mProviderService = providerService;

            List<Cfg.Media> mediaList = Cfg.GetMedias();

            List<Content> contentList = new List<Content>();

            for (int i = 0; i < mediaList.Count; i++)
            {
                Cfg.Media media = mediaList[i];
                Content content = null;

                if (media.MimeType.ToLower().Contains("video"))
                {
                    // Local videos keep their own path; others replace the extension after the
                    // last dot with .jpg, e.g. "clips/intro.mp4" becomes "clips/intro.jpg"; a
                    // non-local path without a dot makes Substring throw.
                    string previewLocation = media.IsLocal ? 
                      media.Data : media.Data.Substring (0, media.Data.LastIndexOf (".", System.StringComparison.Ordinal)) + ".jpg";

                    content = new Video
                    {
                        Index = i,
                        Data = previewLocation,
                        DisplayName = media.Data,
                        MimeType = media.MimeType,
                        Width = media.Width,
                        Height = media.Height
                    };
                }
                else if (media.MimeType.ToLower().Contains("image"))
                {
                    content = new Image
                    {
                        Index = i,
                        Data = media.Data,
                        DisplayName = media.Data,
                        MimeType = media.MimeType,
                        Width = media.Width,
                        Height = media.Height
                    };
                }
                else
                {
                    // Entries that are neither video nor image are skipped, so their index i is
                    // never used and no view mode is stored for them.
                    continue;
                }

                // Stores the ViewMode named by the entry under the key Data + "_viewmode"; a name
                // that is not a ViewMode member makes Enum.Parse throw and aborts the load.
                PlayerPrefs.SetInt(media.Data + "_viewmode", (int)System.Enum.Parse(typeof(ViewMode), media.ViewMode));

                contentList.Add(content);
            }
            mContentList = new GenericContentList(contentList);
            mProviderService.OnMetadataLoaded();
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.MockedAlbumList;
        }
    }
}

public class MockedAlbumViewerListProvider : Platforms.Generic.MockedAlbumListProvider
{
    public override ProviderType GetProviderType()
    {
        return ProviderType.MockedAlbumViewerList;
    }
}
public class MockedAlbumVideoListProvider : Platforms.Generic.MockedAlbumListProvider
{
    public override ProviderType GetProviderType()
    {
        return ProviderType.MockedAlbumVideoList;
    }

    public override void RequestAllMetadata(IProviderService providerService)
    {
        mProviderService = providerService;

        List<Content> contentList = new List<Content>();

        List<Cfg.Media> mediaList = Cfg.GetMedias();

        for (int i = 0; i < mediaList.Count; i++)
        {
            Cfg.Media media = mediaList[i];

            // Index comes from the full media list, so it skips non-video entries.
            if (media.MimeType.ToLower().Contains("video"))
            {
                // Data is the media path itself, with no .jpg preview substitution and no view
                // mode stored.
                var v = new Video
                {
                    Index = i,
                    Data = media.Data,
                    DisplayName = media.Data,
                    MimeType = media.MimeType,
                    Width = media.Width,
                    Height = media.Height
                };

                contentList.Add(v);
            }
        }
        mContentList = new GenericContentList(contentList);
        mProviderService.OnMetadataLoaded();
    }
}
