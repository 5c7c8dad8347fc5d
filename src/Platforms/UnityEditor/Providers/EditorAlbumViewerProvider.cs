/*
 * Loads albums exactly as EditorAlbumMainListProvider does and differs only in reporting the album
 * viewer list as its provider type.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;

namespace Platforms.UnityEditor.Providers
{
    public class EditorAlbumViewerProvider : EditorAlbumMainListProvider
    {
        public EditorAlbumViewerProvider(Content content) : base(content)
        {
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.AlbumViewerList;
        }
    }
}
