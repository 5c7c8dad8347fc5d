/*
 * On first access, creates the one media controller and starts its application services.
 */
using VRGallery;

public static class GalleryService
{
    static GalleryService()
    {
        MediaController = new AndroidMediaController();

        MediaController.CreateApplicationServices();
    }

    public static IMediaController MediaController { get; private set; }
}
