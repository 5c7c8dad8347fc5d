/*
 * Reads the sort-by button flag and clears it, so each click is reported at most once.
 */
using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/OpenSortByMenu")]
public class OpenSortByMenuDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool SortByClicked = GridList.SortByButtonClicked;
        GridList.SortByButtonClicked = false;
        return SortByClicked;
    }
}
