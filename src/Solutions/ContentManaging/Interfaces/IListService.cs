/*
 * Receives list events: a loaded item comes with its Texture, an unload carries only its index,
 * and the rest carry no data.
 */
using Solutions.ContentManaging.Models;
using UnityEngine;

namespace Solutions.ContentManaging.Interfaces
{
    public interface IListService
    {
        void OnContentLoaded(Content content, Texture texture);
        void OnContentUnloaded(int index);
        void OnSizeChanged();
        void OnListInit();
        void OnScrollInfoLoaded();
    }
}
