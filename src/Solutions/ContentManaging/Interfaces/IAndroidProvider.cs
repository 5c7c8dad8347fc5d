/*
 * Extends IContentProvider with one call that registers a game object name and three callback
 * names, all as strings.
 */
namespace Solutions.ContentManaging.Interfaces
{
    public interface IAndroidProvider : IContentProvider
    {
        void SetCallbackNames(string gameObject, string metadataLoaded, string additionalMetadata, string sizeChanged);
    }
}
