/*
 * Lists the provider types, grouped by source under heading comments. Values are implicit and
 * count up from 0 in declaration order, so RecommendedSideList is 0, PicturesSideList is 8 and
 * OAuthGoogleMyBusinessStories is 50. Adding or moving a member renumbers everything after it,
 * which matters wherever these values are stored or cast as ints.
 */
namespace Solutions.ContentManaging
{
    public enum ProviderType
    {
        /* RECOMMENDED */
        RecommendedSideList,
        RecommendedContentList,
        RecommendedMainList,
        RecommendedContentViewerList,
        RecommendedViewerList,
        RecommendedVideoList,
        RecommendedMainVideoList,
        RecommendedContentVideoList,

        /* PICTURES */
        PicturesSideList,
        PicturesMainList,
        PicturesViewerList,
        PicturesVideoList,

        /* ALBUM */
        AlbumSideList,
        AlbumMainList,
        AlbumViewerList,
        AlbumVideoList,

        /* FAVORITE */
        FavoriteMainList,
        FavoriteViewerList,
        FavoriteVideoList,

        /* STORIES */
        Story,
        StoryContent,
        StoryViewerList,
        StoryVideoList,

        /* USB */
        Usb,
        UsbViewer,
        UsbVideos,

        /* STORAGES */
        StorageSideList,

        /* DLNA */
        DlnaServer,
        Dlna,
        DlnaViewer,
        DlnaVideo,

        /* GOOGLE_PHOTOS */
        GooglePhotosSideList,
        GooglePhotosAccountList,
        GooglePhotosMainList,
        GooglePhotosViewerList,
        GooglePhotosVideoList,
        GooglePhotosAlbumList,

        /* MOCKED_ALBUM */
        MockedAlbumList,
        MockedAlbumViewerList,
        MockedAlbumVideoList,

        /* FILTER */
        FilterLocalList,

        /// <summary>
        /// Belongs to the filter group despite the blank line, with value 41.
        /// </summary>
        FilterCloudType,

        /* SUBTITLES */
        Subtitle,
        /* LANGUAGES */
        Language,

        /* NETWORK SOURCES WITHOUT A PROVIDER HERE */
        Facebook,
        /// <summary>
        /// These capture-provider entries share the network group with Facebook (44) and run from
        /// 45 to 50.
        /// </summary>
        FacebookCaptureProvider,
        FacebookCaptureProviderPage,
        FacebookCaptureProviderTimeline,
        GoogleDriveCaptureProvider,
        OneDriveCaptureProvider,
        OAuthGoogleMyBusinessStories,
    }
}
