/*
 * Builds a fixed side list of storage entries: an optional video folder entry, then USB and
 * network folders with localized names. Nothing is read from the file system, and the list is
 * rebuilt and reported as loaded on every request.
 */
using System.Collections.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.GooglePhotosAPI.Model;
using VRGallery;

namespace Platforms.Generic
{
    public class StorageSideListProvider : BaseProvider
    {
        public StorageSideListProvider()
        {
        }

        public override void RequestAllMetadata(IProviderService providerService)
        {
            List<Content> contentList = new List<Content>();

            mProviderService = providerService;

            // The configured video folder entry comes first, and only when a name is set. USB and
            // network storage follow.
            if (!string.IsNullOrEmpty(Cfg.VideoFolderName))
            {
                contentList.Add(new MockedAlbum {DisplayName = Cfg.VideoFolderName});
            }

            Folder usb = new Folder {DisplayName = I18N.Get("menu_usb_storage")};
            Folder wifi = new Folder {DisplayName = I18N.Get("menu_storage_network")};

            // With a video folder name set, USB is at position 1 and network at 2. Without it,
            // they are at 0 and 1.
            contentList.Add(usb);
            contentList.Add(wifi);

            mContentList = new GenericContentList(contentList);
            mProviderService.OnMetadataLoaded();
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.StorageSideList;
        }
    }
}
