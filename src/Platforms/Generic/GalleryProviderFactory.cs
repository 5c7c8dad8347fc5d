/*
 * Turns a ProviderType, plus the content it applies to, into a new IContentProvider.
 * CreateProvider overrides the ProviderFactory hook and switches on the type, giving each case to
 * a private helper that constructs exactly one provider class. The helpers share no state and
 * cache nothing, so every call returns a fresh instance. Constructors only copy values out of the
 * content, such as BucketId, Id or DisplayName. The native objects are created later, when the
 * provider's Init runs, and no helper here calls Init.
 */
using Platforms.Android.Providers;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.GooglePhotosAPI.Model;

namespace Platforms.Generic
{
    /// <summary>
    /// Maps each ProviderType to a concrete provider. optionalContent is used only for
    /// Language.
    /// </summary>
    public class GalleryProviderFactory : ProviderFactory
    {
        /// <summary>
        /// The content reaches the helper unchanged, and each provider decides what it reads from
        /// it. A null content therefore fails only in constructors that dereference it.
        /// AndroidStoryContentProvider reads content.Id and would throw, while
        /// AndroidStoryMainProvider ignores its argument. For every type except Language,
        /// optionalContent is dropped.
        /// </summary>
        protected override IContentProvider CreateProvider(ProviderType type, Content content, Content optionalContent)
        {
            // Every case returns directly, so no case falls through to the next. Each enum value
            // maps to exactly one helper.
            switch (type)
            {
                // Several recommended types share the same native class and differ only in the
                // flags the helpers pass.
                case ProviderType.RecommendedSideList:
                    return CreateRecommendedSideListProvider(content);
                case ProviderType.RecommendedContentList:
                    return CreateRecommendedContentListProvider(content);
                case ProviderType.RecommendedContentVideoList:
                    return CreateRecommendedContentVideoListProvider(content);
                case ProviderType.RecommendedMainList:
                    // RecommendedMainList and RecommendedMainVideoList end up in the same native
                    // RecommendedMainList class. The video case goes through
                    // AndroidRecommendedMainVideoProvider, which calls create(BucketId, true,
                    // true).
                    return CreateRecommendedMainListProvider(content);
                case ProviderType.RecommendedViewerList:
                    return CreateRecommendedViewerList(content);
                    // RecommendedContentViewerList and RecommendedVideoList both use
                    // AndroidRecommendedContentProvider, with different viewer and video-only
                    // flags.
                    case ProviderType.RecommendedContentViewerList:
                        return CreateRecommendedContentViewerList(content);
                    case ProviderType.RecommendedVideoList:
                        return CreateRecommendedVideoProvider(content);
                    case ProviderType.RecommendedMainVideoList:
                        // This case needs content that is a VRGallery.Folder. The provider's
                        // constructor casts it and reads BucketId, so any other Content subtype
                        // throws here, during creation, rather than later.
                        return CreateRecommendedVideoMainProvider(content);
                    case ProviderType.PicturesSideList:
                    return CreatePicturesSideListProvider(content);
                case ProviderType.PicturesMainList:
                    return CreatePicturesListProvider(content);
                case ProviderType.PicturesViewerList:
                    return CreatePicturesViewerListProvider(content);
                case ProviderType.PicturesVideoList:
                    return CreatePicturesVideoListProvider(content);
                case ProviderType.AlbumSideList:
                    return CreateAlbumSideListProvider(content);
                case ProviderType.AlbumMainList:
                    return CreateAlbumMainListProvider(content);
                case ProviderType.AlbumViewerList:
                    return CreateAlbumViewerListProvider(content);
                case ProviderType.AlbumVideoList:
                    return CreateAlbumVideoListProvider(content);
                case ProviderType.FavoriteMainList:
                    return CreateFavoritesMainListProvider(content);
                case ProviderType.FavoriteViewerList:
                    return CreateFavoritesViewerProvider(content);
                case ProviderType.FavoriteVideoList:
                    return CreateFavoritesVideoProvider(content);
                // The Google Photos side, album, viewer and video lists take no content. The main
                // list casts its content to File.
                case ProviderType.GooglePhotosSideList:
                    // The side-list helper reads PlatformService when the provider is built. The
                    // add-account flag is fixed at that moment and does not follow later changes
                    // to the cloud data.
                    return CreateGooglePhotosSideListProvider();
                case ProviderType.GooglePhotosMainList:
                    return CreateGooglePhotosMainListProvider(content);
                case ProviderType.GooglePhotosAlbumList:
                    return CreateGooglePhotosAlbumListProvider();
                case ProviderType.GooglePhotosViewerList:
                    return CreateGooglePhotosViewerListProvider();
                case ProviderType.GooglePhotosVideoList:
                    return CreateGooglePhotosVideoListProvider();
                case ProviderType.Story:
                    // The content passed for Story is ignored by its constructor, so this case
                    // works even with null content.
                    return CreateStoryMainProvider(content);
                case ProviderType.StoryContent:
                    // The story's Id is copied at construction and sent to the native side through
                    // setStoryId during Init. Changing the content afterwards does not change
                    // which story is shown.
                    return CreateStoryContentProvider(content);
                case ProviderType.StoryViewerList:
                    return CreateStoryViewerProvider(content);
                case ProviderType.StoryVideoList:
                    return CreateStoryVideoProvider(content);
                case ProviderType.StorageSideList:
                    // StorageSideList is built without content, like the mocked and most Google
                    // Photos cases.
                    return CreateStorageSideListProvider();
                case ProviderType.Usb:
                    return CreateOtgMainProvider(content);
                case ProviderType.UsbViewer:
                    return CreateOtgViewerProvider(content);
                case ProviderType.UsbVideos:
                    return CreateOtgVideoProvider(content);
                case ProviderType.Dlna:
                    return CreateDLNAContentProvider(content);
                case ProviderType.DlnaServer:
                    return CreateDLNAServerProvider(content);
                case ProviderType.DlnaViewer:
                    return CreateDLNAViewerContentProvider(content);
                case ProviderType.DlnaVideo:
                    return CreateDLNAVideoContentProvider(content);
                case ProviderType.FilterLocalList:
                    return CreateFilteredMediaProvider(content);
                case ProviderType.FilterCloudType:
                    return CreateFilteredCloudMediaProvider(content);
                case ProviderType.Subtitle:
                    // Subtitles are matched by DisplayName, not by id. Two videos with the same
                    // display name therefore trigger the same subtitle lookup.
                    return CreateSubtitleProvider(content);
                // Only this case passes optionalContent through.
                case ProviderType.Language:
                    // Argument order matters here: content is taken as the video and
                    // optionalContent as the subtitle, as the helper's parameter names show.
                    return CreateLanguageProvider(content, optionalContent);
                case ProviderType.MockedAlbumList:
                    // The three mocked types take no content and need no platform state.
                    return CreateMockedProvider();
                case ProviderType.MockedAlbumViewerList:
                    return CreateMockedViewerProvider();
                case ProviderType.MockedAlbumVideoList:
                    return CreateMockedVideoProvider();
                // Any unlisted type quietly falls back to the pictures side list, so a new enum
                // value needs its own case here or it will show pictures.
                default:
                    // The incoming content is still passed on, so the fallback provider is built
                    // from whatever content the unknown type was requested with.
                    return CreatePicturesSideListProvider(content);
            }
        }

        /// <summary>
        /// StorageSideListProvider takes no arguments, so its output does not depend on the content
        /// passed to CreateProvider.
        /// </summary>
        private static IContentProvider CreateStorageSideListProvider()
        {
            return new StorageSideListProvider();
        }

        /// <summary>
        /// This helper is shared by the PicturesSideList case and the default branch. Changing it
        /// changes both.
        /// </summary>
        private static IContentProvider CreatePicturesSideListProvider(Content content)
        {
            return new AndroidPicturesSideListProvider(content);
        }

        private static IContentProvider CreatePicturesListProvider(Content content)
        {
            return new AndroidPicturesProvider(content);
        }

        private static IContentProvider CreatePicturesViewerListProvider(Content content)
        {
            return new AndroidPicturesViwerProvider(content);
        }

        private static IContentProvider CreatePicturesVideoListProvider(Content content)
        {
            return new AndroidPicturesVideoViewerProvider(content);
        }

        /// <summary>
        /// Like the other album helpers, this one passes the content straight to the constructor,
        /// without any cast or check here.
        /// </summary>
        private static IContentProvider CreateAlbumSideListProvider(Content content)
        {
            return new AndroidAlbumSideListProvider(content);
        }

        /// <summary>
        /// The helper names say Favorites while the enum values say Favorite. These three helpers
        /// serve the FavoriteMainList, FavoriteViewerList and FavoriteVideoList cases.
        /// </summary>
        private static IContentProvider CreateFavoritesMainListProvider(Content content)
        {
            return new AndroidFavoritesProvider(content);
        }

        private static IContentProvider CreateFavoritesViewerProvider(Content content)
        {
            return new AndroidFavoritesViewerProvider(content);
        }

        private static IContentProvider CreateFavoritesVideoProvider(Content content)
        {
            return new AndroidFavoritesVideoProvider(content);
        }

        private static IContentProvider CreateAlbumMainListProvider(Content content)
        {
            return new AndroidAlbumProvider(content);
        }

        private static IContentProvider CreateAlbumViewerListProvider(Content content)
        {
            return new AndroidAlbumViewerProvider(content);
        }

        private static IContentProvider CreateAlbumVideoListProvider(Content content)
        {
            return new AndroidAlbumVideoProvider(content);
        }

        /// <summary>
        /// Each recommended type gets its own provider class, except RecommendedContentList,
        /// RecommendedContentViewerList and RecommendedVideoList, which share
        /// AndroidRecommendedContentProvider.
        /// </summary>
        private static IContentProvider CreateRecommendedSideListProvider(Content content)
        {
            return new AndroidRecommendedSideListProvider(content);
        }

        private static IContentProvider CreateRecommendedContentListProvider(Content content)
        {
            // Flags are viewer mode, then video only. Here both are false for the plain content
            // grid.
            return new AndroidRecommendedContentProvider(content, false, false);
        }

        private static IContentProvider CreateRecommendedContentVideoListProvider(Content content)
        {
            // This dedicated class always passes true, true to the native side; compare
            // CreateRecommendedVideoProvider, which uses the shared class.
            return new AndroidRecommendedContentVideoProvider(content);
        }

        /// <summary>
        /// AndroidRecommendedMainProvider uses the same native class as the main video variant, but
        /// with both flags false.
        /// </summary>
        private static IContentProvider CreateRecommendedMainListProvider(Content content)
        {
            return new AndroidRecommendedMainProvider(content);
        }

        private static IContentProvider CreateRecommendedViewerList(Content content)
        {
            return new AndroidRecommendedViewerProvider(content);
        }

        private static IContentProvider CreateRecommendedContentViewerList(Content content)
        {
            // Viewer mode is on and video only is off.
            return new AndroidRecommendedContentProvider(content, true, false);
        }

        private static IContentProvider CreateRecommendedVideoProvider(Content content)
        {
            // Both flags are true, which gives the same native arguments as
            // AndroidRecommendedContentVideoProvider but reports RecommendedContentList as its type.
            return new AndroidRecommendedContentProvider(content, true, true);
        }

        private static IContentProvider CreateRecommendedVideoMainProvider(Content content)
        {
            // Any cast failure happens inside the constructor called here. For example, passing a
            // plain File for RecommendedMainVideoList throws InvalidCastException before a
            // provider is returned.
            return new AndroidRecommendedMainVideoProvider(content);
        }

        /// <summary>
        /// The enum names these USB types Usb, UsbViewer and UsbVideos, while the helpers and
        /// classes say Otg or OTG.
        /// </summary>
        private static IContentProvider CreateOtgMainProvider(Content content)
        {
            return new AndroidOTGProvider(content);
        }

        private static IContentProvider CreateOtgViewerProvider(Content content)
        {
            return new AndroidOTGViewerProvider(content);
        }

        private static IContentProvider CreateOtgVideoProvider(Content content)
        {
            return new AndroidOtgVideoProvider(content);
        }

        /// <summary>
        /// AndroidStoryMainProvider has an empty constructor body, so nothing from the content is
        /// kept.
        /// </summary>
        private static IContentProvider CreateStoryMainProvider(Content content)
        {
            return new AndroidStoryMainProvider(content);
        }

        private static IContentProvider CreateStoryContentProvider(Content content)
        {
            // AndroidStoryContentProvider stores the content's Id as a long at construction. Its
            // Init then relies on the base Init having created JavaObject before it calls
            // setStoryId.
            return new AndroidStoryContentProvider(content);
        }

        private static IContentProvider CreateStoryViewerProvider(Content content)
        {
            return new AndroidStoryViewerProvider(content);
        }

        private static IContentProvider CreateStoryVideoProvider(Content content)
        {
            return new AndroidStoryVideoProvider(content);
        }

        /// <summary>
        /// The first argument is treated as the video and the second as the subtitle. Swapping them
        /// at the call site would build the language provider from the wrong items.
        /// </summary>
        private static IContentProvider CreateLanguageProvider(Content videoContent, Content subtitleContent)
        {
            return new AndroidLanguageProvider(videoContent, subtitleContent);
        }

        private static IContentProvider CreateSubtitleProvider(Content content)
        {
            // AndroidSubtitleProvider keeps only DisplayName, copied now, and sends it to the
            // native side through setVideoName during Init.
            return new AndroidSubtitleProvider(content);
        }

        /// <summary>
        /// The DLNA helpers cover four separate types: Dlna, DlnaServer, DlnaViewer and DlnaVideo.
        /// Each one maps to its own provider class.
        /// </summary>
        private static IContentProvider CreateDLNAContentProvider(Content content)
        {
            return new AndroidDLNAContentProvider(content);
        }

        private static IContentProvider CreateDLNAViewerContentProvider(Content content)
        {
            return new AndroidDLNAViewerContentProvider(content);
        }

        private static IContentProvider CreateDLNAVideoContentProvider(Content content)
        {
            return new AndroidDLNAVideoContentProvider(content);
        }

        private static IContentProvider CreateDLNAServerProvider(Content content)
        {
            return new AndroidDLNAServerProvider(content);
        }

        /// <summary>
        /// FilterLocalList uses AndroidMediaFilterProvider, and FilterCloudType uses
        /// AndroidCloudMediaFilterProvider in the next helper.
        /// </summary>
        private static IContentProvider CreateFilteredMediaProvider(Content content)
        {
            return new AndroidMediaFilterProvider(content);
        }

        private static IContentProvider CreateFilteredCloudMediaProvider(Content content)
        {
            return new AndroidCloudMediaFilterProvider(content);
        }

        /// <summary>
        /// The parameter is named file because the only use here casts the content to File before
        /// constructing the provider.
        /// </summary>
        private static IContentProvider CreateGooglePhotosMainListProvider(Content file)
        {
            // The content must be a File, or the cast throws InvalidCastException.
            return new GooglePhotosMainListProvider((File) file);
        }

        /// <summary>
        /// Both parts of the condition must hold. If HasCloudData is false, GetCloudData is not
        /// read at all, because &amp;&amp; short-circuits.
        /// </summary>
        private static IContentProvider CreateGooglePhotosSideListProvider()
        {
            // The add-account entry appears only when cloud data is flagged and its string is
            // neither null nor empty.
            return new GoogleAccountListProvider(Solutions.Platforms.PlatformService.HasCloudData && !string.IsNullOrEmpty(Solutions.Platforms.PlatformService.GetCloudData));
        }

        /// <summary>
        /// Unlike its neighbours, this helper is an instance method. It still reads no instance
        /// state and simply returns a new GooglePhotosAlbumListProvider.
        /// </summary>
        private IContentProvider CreateGooglePhotosAlbumListProvider()
        {
            return new GooglePhotosAlbumListProvider();
        }

        /// <summary>
        /// The Google Photos viewer and video providers are built without content, so any selection
        /// they need must reach them by some route other than this factory.
        /// </summary>
        private static IContentProvider CreateGooglePhotosViewerListProvider()
        {
            return new GooglePhotosViewerListProvider();
        }

        private static IContentProvider CreateGooglePhotosVideoListProvider()
        {
            return new GooglePhotosVideoListProvider();
        }

        /// <summary>
        /// The mocked helpers return new, argument-free providers, one per mocked album type.
        /// </summary>
        private static IContentProvider CreateMockedProvider()
        {
            return new MockedAlbumListProvider();
        }

        private static IContentProvider CreateMockedViewerProvider()
        {
            return new MockedAlbumViewerListProvider();
        }

        private static IContentProvider CreateMockedVideoProvider()
        {
            return new MockedAlbumVideoListProvider();
        }
    }
}
