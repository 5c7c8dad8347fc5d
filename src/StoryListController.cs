/*
 * Shows and hides a story list by switching its game object at once. The fade flag and the
 * callback are not used, and the list rebuild has an empty body.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Solutions.Platforms;
using Solutions.ContentManaging.Models;
using Solutions.ContentManaging.Interfaces;

public class StoryListController : ViewerListController
{
    public override void  RecreateList()
    {
    }

    public override void Hide(bool fade, UnityAction callback = null)
    {
        gameObject.SetActive(false);
    }

    public override void Show(bool fade, UnityAction callback = null)
    {
        gameObject.SetActive(true);
    }
}
