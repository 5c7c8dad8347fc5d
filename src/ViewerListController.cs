using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ViewerListController : ListViewController {

    protected Content[] PoolFile;
    protected Texture[] Textures;
    private bool _canRecreate = true;
    protected long LastIdBeforeRecreate = -1;
    private long CurrentFileId
    {
        get
        {
            // A slot counts only if its Index still equals ScrollIndex; otherwise it holds a stale
            // or unloaded item.
            int index = this.ScrollIndex % 3;
            if (PoolFile[index] != null && PoolFile[index].Index == ScrollIndex)
            {
                return PoolFile[index].Id;
            }
            else
            {
                return -1;
            }
        }
    }

    public bool CanRecreate { set { _canRecreate = value; } }

    public override void RecreateList()
    {
        if (!_canRecreate) return;
        LastIdBeforeRecreate = CurrentFileId;
        base.RecreateList();
    }

    /// <summary>
    /// Checks only the argument, not the stored CanRecreate flag.
    /// </summary>
    public void RecreateList(bool canRecreate)
    {
        if (!canRecreate) return;
        LastIdBeforeRecreate = CurrentFileId;
        base.RecreateList();
    }

    public override void OnListInit()
    {
        base.OnListInit();
        StartCoroutine(WaitSetupScrollComponents());
    }
    

    public override void OnContentUnloaded(int index)
    {
        int poolId = index % 3;
        if (PoolFile[poolId] != null && PoolFile[poolId].Index == index)
        {
            PoolFile[poolId] = null;
        }
    }

    public override void OnContentLoaded(Content content, Texture texture)
    {
        // Slot is Index mod 3, so a slot is shared by items three apart; e.g. items 1, 4 and 7 all
        // use slot 1.
        int poolPosition = content.Index % 3;

        // The slot's previous texture is destroyed before being replaced, because nothing else
        // holds it once the slot is overwritten.
        if (Textures[poolPosition] != null)
        {
            Destroy(Textures[poolPosition]);
        }
        Textures[poolPosition] = texture;
        PoolFile[poolPosition] = content;

        // Only the item on screen is passed on to the base; neighbour loads just fill the pool.
        if (content.Index == ScrollIndex)
        {
            base.OnContentLoaded(content, texture);
        }


        // After a recreate, the item shown before is found by Id and the scroll moves to its new
        // index. -1 means nothing is pending.
        if (this.LastIdBeforeRecreate != -1 && content.Id == this.LastIdBeforeRecreate)
        {
            this.LastIdBeforeRecreate = -1;
            this.ScrollIndex = content.Index;
        }
    }


    /// <summary>
    /// Change to a file in a given direction (right or left)
    /// </summary>
    /// <param name="right">Right = true, left = false</param>
    /// <returns>Returns the internal "file" resource(like a video or an image)</returns>
    public Content ChangeFile(bool right)
    {
        //No hay que calcularlo, con scroll entrego el valor final
        //y el tema es mostrar el anterior cuando sea < 0 <--> > ListSize

        ScrollIndex += right ? 1 : -1;

        if (ScrollIndex >= ListSize)
        {
            var dynamicProvider = CurrentProvider as IDynamicContentProvider;
            if (dynamicProvider == null)
            {
                ScrollIndex = 0;
            }
            else
            {
                // With a paging source the index is not wrapped here; OnNextPageRequest finishes
                // the step once the page arrives.
                RequestNextPage(OnNextPageRequest);
            }
        }

        // Stepping back from the first item wraps to the last.
        if (ScrollIndex < 0)
        {
            ScrollIndex = ListSize - 1;
        }

        Scroll(ScrollIndex);
        int poolId = this.ScrollIndex % 3;
        if (this.PoolFile[poolId] != null && this.PoolFile[poolId].Index == this.ScrollIndex)
        {
            return this.PoolFile[poolId];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Called when a request for a new page of content happens while changing file in order to not have a different one in the pool and in the scroll.
    /// Scrolls the list, retrieves the file in the calculated position and updates viewer. A little of a parche.
    /// </summary>
    private void OnNextPageRequest()
    {
        // If the new page added no items, wrap to the start.
        if (ScrollIndex >= ListSize)
        {
            ScrollIndex = 0;
        }
        Scroll(ScrollIndex);
        int poolId = this.ScrollIndex % 3;
        Viewer.CurrentFile = (TexturedFile)PoolFile[poolId];
        Viewer.CurrentFileUpdated = true;
    }

    /// <summary>
    /// Change to a file in a given index in the list
    /// </summary>
    /// <param name="index">The index of the requested file</param>
    /// <returns>Returns the internal "file" resource(like a video or an image)</returns>
    public Content ChangeFileToIndex(int index)
    {
        Scroll(index);

        int poolId = this.ScrollIndex % 3;
        if (this.PoolFile[poolId] != null && this.PoolFile[poolId].Index == this.ScrollIndex)
        {
            return this.PoolFile[poolId];
        }
        else
        {
            return null;
        }
    }

    protected virtual IEnumerator WaitSetupScrollComponents()
    {
        // The pool arrays must exist before the first scroll, since load callbacks write into
        // them.
        this.PoolFile = new Content[3];
        this.Textures = new Texture[3];
        ScrollableList.InitCache(new Vector2Int(1920, 1080),1, 3);
        yield return null;
        this.FirstListScroll(ScrollIndex);
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    protected override View GetView() => null;

    public override void DestroyList()
    {
        base.DestroyList();
        if (Textures != null)
        {
            for (int i = 0; i < Textures.Length; i++)
            {
                if (Textures[i] != null)
                {
                    Destroy(Textures[i]);
                }
            }
            // Set to null so a second DestroyList skips textures already destroyed.
            Textures = null;
        }
    }

    public Texture GetCurrentTexture()
    {
        return Textures[this.ScrollIndex % Textures.Length];
    }

}
