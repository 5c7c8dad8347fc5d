/*
 * Reports a slideshow button click once by returning ViewerMenu.SlideshowButtonClicked and
 * resetting it to false.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Viewer/Menu/StartSlideShow")]
public class StartSlideShowDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool slideshowButtonClicked = ViewerMenu.SlideshowButtonClicked;
        ViewerMenu.SlideshowButtonClicked = false;

        return slideshowButtonClicked;
    }
}
