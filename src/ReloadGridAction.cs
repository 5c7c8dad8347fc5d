/*
 * Reloads the Google Photos tab and keeps the side-list selection when the side list keeps its
 * size. Act stores the old size, calls StartController, and points the side list's load delegate
 * at the override below.
 */
using Solutions.ContentManaging.Models;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/ReloadGrid")]
public class ReloadGridAction : GooglePhotosTabClickAction
{
    /// <summary>
    /// This field is static, so every instance of this asset shares it, and each Act overwrites it.
    /// </summary>
    private static int _listSize;
    
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController) controller;

        _listSize = contr.SideListController.GetListSize();

        StartController(contr);
        contr.SideListController.SetCurrentLoadDelegate(file => OnSideListLoaded(contr, file));
    }

    protected override void OnSideListLoaded(GalleryStateController controller, Content file)
    {
        controller.SideListController.DisableCurrentFileLoadDelegate();
        controller.MainListController.DisableCurrentFileLoadDelegate();
        controller.LoadingController.Hide(false, null);

        if (file == null)
        {
            controller.MainListController.SetGridWarningText(I18N.Get("no_items"));
            controller.SideListController.Hide(null);
        }

        // Example: 12 entries before and 12 after keeps SideListSelectedFile's index; 12 then 10
        // selects index 0. This check also runs after a null file.
        if (controller.SideListController.GetListSize() == _listSize)
        {
            controller.SideListController.SetSelected(GridList.SideListSelectedFile.Index);
        }
        else
        {
            controller.SideListController.SetSelected(0);
        }
    }
}
