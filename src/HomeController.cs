/*
 * Wires each home tab's button so that a click sets Home.SelectedMenu to that tab's menu.
 */
using Solutions.InspectorPopulable;
using UnityEngine;
using UnityEngine.UI;

public class HomeController : ViewController, IInspectorPopulable
{
    [SerializeField] private HomeView view;

    public HomeView View
    {
        get { return view; }
    }

    public void PopulateOnInspector()
    {
    }

    private void OnValidate()
    {
        if (view == null)
        {
            // In the editor, fills in the view from the children, inactive ones included, but only
            // while it is unassigned.
            view = GetComponentInChildren<HomeView>(true);
        }
    }

    private void Awake()
    {
        RegisterClickListeners();
    }

    private void RegisterClickListeners()
    {
        var tabs = view.Tabs;
        foreach (var tab in tabs)
        {
            var t = tab;
            t.button.onClick.AddListener(() => { Home.SelectedMenu = t.tabMenu; });
        }
    }

    protected override View GetView()
    {
        return view;
    }
}
