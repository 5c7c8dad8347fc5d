/*
 * True while the selected home menu equals the menu set on this asset, so each tab can have its
 * own configured decision asset.
 */
using Solutions.ContentManaging.Models;
using Solutions.SAnalytics;
using UnityEngine;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/TabClick", fileName = "TabClickDecision")]
public class TabClickDecision : Decision
{
	[SerializeField]
    private HomeMenu homeMenu;

    public override bool Decide(StateController controller)
    {
        return Home.SelectedMenu == homeMenu;
    }
}
