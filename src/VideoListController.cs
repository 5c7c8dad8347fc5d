/*
 * A viewer list with a fixed pool of three content items and three textures that notifies
 * listeners when its current file changes.
 */
using System.Collections;
using Solutions.ContentManaging.Models;
using UnityEngine;
using UnityEngine.Events;

public class VideoListController : ViewerListController
{
    public UnityAction<Content> OnCurrentFileUpdated;

    /// <summary>
    /// Sets up three cache slots and waits one frame before the first scroll to ScrollIndex.
    /// </summary>
    protected override IEnumerator WaitSetupScrollComponents()
    {
        PoolFile = new Content[3];
        Textures = new Texture[3];
        ScrollableList.InitCache(Vector2Int.zero, 1, 3);
        yield return null;
        FirstListScroll(ScrollIndex);
    }
}
