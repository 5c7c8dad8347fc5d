/*
 * Lists the same Google Photos items as the main list under the viewer list type, with no album
 * id, and finds a shown item's position by its display name.
 */
using Solutions.ContentManaging;
using UnityEngine;
using UnityEngine.Events;
using Models.Content.File.TexturedFile.Media.Image;
using VRGallery;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.ContentList;
using Solutions.GooglePhotosAPI;
using Solutions.Platforms;

/// <summary>
/// This ContentProvider handles the access to Google Photos.
/// </summary>
public class GooglePhotosViewerListProvider : GooglePhotosMainListProvider
{
	public GooglePhotosViewerListProvider() : base()
    {
    }

    public override ProviderType GetProviderType()
    {
        return ProviderType.GooglePhotosViewerList;
    }

	/// <summary>
	/// Reports the index GetIndexByDisplayName gives for the item's display name; the callback
	/// argument is not used.
	/// </summary>
	public override void FindIndex(Solutions.ContentManaging.Models.File content, string callback)
    {
        GenericContentList genericContentList = mContentList as GenericContentList;
        mProviderService.OnIndexFound(genericContentList.GetIndexByDisplayName(content.DisplayName));
    }
}
