/*
 * True when the main list was clicked on a Story. The click flag is cleared only then, so other
 * decisions, such as the subcategory one, can still see it.
 */
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;


[CreateAssetMenu(menuName = "PluggableAI/Decisions/StoryClick")]
public class StoryClickDecision : Decision {

    public override bool Decide(StateController controller) {
        bool value = GridList.MainListSelectedFile is Story && GridList.MainListButtonClicked;
        if (value) GridList.MainListButtonClicked = false;
        return value;
    }

}
