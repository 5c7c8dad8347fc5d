/*
 * Sub-menu whose buttons are enabled or disabled to suit what is playing. PopulateOnInspector
 * looks the five buttons up by child name. SetContext derives their interactable state from the
 * chosen context, and SetSubtitleInteractable adjusts the subtitle button on its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Solutions.InspectorPopulable.InspectorDrawer;
using Solutions.Platforms;

public class MoreSubMenuView : View
{
    public enum Context 
    {
        Video,
        Video360,
        Story
    }

    [BeginInspectorGroup]
    public CustomButton VideosButton;
    public CustomButton ViewModeButton;
    public CustomButton SubtitleButton;
    public CustomButton ReorientButton;
    [EndInspectorGroup]
    public CustomButton BrightnessButton;
    
    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();
        VideosButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "VideosButton");
        ViewModeButton= InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "ViewModeButton");
        SubtitleButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "SubtitleButton");
        ReorientButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "ReorientButton");
        BrightnessButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "BrightnessButton");
    }

    public void SetContext(Context context)
    {
        // Everything is reset to interactable first, so switching from Story to Video360 doesn't
        // leave the Story restrictions in place.
        VideosButton.interactable = true;
        ViewModeButton.interactable = true;
        SubtitleButton.interactable = true;
        ReorientButton.interactable = true;
        BrightnessButton.interactable = true;
        switch (context)
        {
            // Story disables videos, view mode and subtitles, leaving reorient and brightness
            // usable.
            case Context.Story:
                VideosButton.interactable = false;
                ViewModeButton.interactable = false;
                SubtitleButton.interactable = false;
                break;
            // Video360 disables reorient and brightness only.
            case Context.Video360:
                ReorientButton.interactable = false;
                BrightnessButton.interactable = false;
                break;
            case Context.Video:
            default:
                break;
        }
    }

    /// <summary>
    /// A later SetContext call resets this back to true, except in Story context.
    /// </summary>
    public void SetSubtitleInteractable(bool interactable)
    {
        SubtitleButton.interactable = interactable;
    }
}
