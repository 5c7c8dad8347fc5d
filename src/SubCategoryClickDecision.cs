/*
 * True when the main list was clicked on a SubCategory. The click flag is cleared only on a match,
 * so other decisions, such as the story one, can still see it.
 */
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/SubcategoryClick")]
public class SubCategoryClickDecision : Decision
{

    public override bool Decide(StateController controller)
    {
        bool value = GridList.MainListSelectedFile is SubCategory && GridList.MainListButtonClicked;
        if (value) GridList.MainListButtonClicked = false;
        return value;
    }

}
