// Stands in for androidvrframework.imagefilter.manager.ImageFilterManagerFactory:
// getImageFilterManager() gives the one ImageFilterManager of the process.
namespace com.quavilor.androidvrframework.imagefilter.manager
{
    public class ImageFilterManagerFactory
    {
        public static ImageFilterManager getImageFilterManager() { return ImageFilterManager.Shared; }
    }
}
