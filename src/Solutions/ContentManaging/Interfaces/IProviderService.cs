/*
 * Callback set passed into providers; every call except OnMetadataLoaded and OnSizeChanged carries
 * an item index.
 */
namespace Solutions.ContentManaging.Interfaces
{
    public interface IProviderService
    {
        void OnMetadataLoaded();

        void OnAdditionalMetadataLoaded(int index);

        void OnIndexFound(int index);

        void OnSizeChanged();
    }
}
