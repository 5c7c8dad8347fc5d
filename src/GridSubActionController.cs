/*
 * Drives one context-dependent action button for the grid. SetContext passes the context to the
 * view for its label and visibility, then rewires the click so one action is attached, or none for
 * None. Each action only raises a static flag on GridList, so the reload, scan or sort work
 * happens wherever that flag is read.
 */
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;

public class GridSubActionController : MonoBehaviour, IInspectorPopulable
{
    [InspectorPopulated]
    [SerializeField]
    private GridSubActionView view;

    private Context currentContext;

    public enum Context
    {
        None,
        SortBy,
        Scan,
        Reload
    }

    public void PopulateOnInspector()
    {
        view = InspectorUtils.GetFirstComponentInHierarchy<GridSubActionView>(gameObject);
    }

    public void SetContext(Context context)
    {
        view.SetContext(context);

        // Clearing first stops repeated SetContext calls from stacking handlers, so one click
        // cannot fire two actions.
        view.GridSubActionButton.onClick.RemoveAllListeners();

        switch (context)
        {
            case Context.SortBy:
                view.GridSubActionButton.onClick.AddListener(SortByAction);
                break;
            case Context.Scan:
                view.GridSubActionButton.onClick.AddListener(ScanAction);
                break;
            case Context.Reload:
                view.GridSubActionButton.onClick.AddListener(ReloadAction);
                break;
            case Context.None:
                break;
        }
    }

    private void ReloadAction()
    {
        GridList.ReloadContent = true;
    }

    private void ScanAction()
    {
        GridList.ScanServers = true;
    }

    private void SortByAction()
    {
        GridList.SortByButtonClicked = true;
    }
}
