/*
 * Switches a subtitle panel between its Subtitles, Language and Style tabs. SetContext deselects
 * the previous tab, hides both content areas, shows the scroll list for Subtitles or Language or
 * the styles panel for Style, and selects the matching tab. SetLeftMenuAvailable restores or
 * disables the Language and Style tabs.
 */
using System;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.UI;

public class SubtitlesView : View
{
    public GameObject StylesGameObject;
    public GameObject ScrollGameObject;

    [BeginInspectorGroup]
    public ToggleButton SubtitlesButton;
    public ToggleButton LanguageButton;
    public ToggleButton StyleButton;
    public Button CloseButton;
    [EndInspectorGroup]
    private ToggleButton _currentButton;
	
    /// <summary>
    /// Finds the buttons by child name, so the children must keep exactly these names.
    /// </summary>
    public override void PopulateOnInspector ()
    {
        SubtitlesButton = InspectorUtils.GetComponentInChild<ToggleButton> (gameObject, "SubtitlesButton");
        LanguageButton = InspectorUtils.GetComponentInChild<ToggleButton> (gameObject, "LanguageButton");
        StyleButton = InspectorUtils.GetComponentInChild<ToggleButton> (gameObject, "StyleButton");
        CloseButton = InspectorUtils.GetComponentInChild<Button> (gameObject, "Close");
    }

    public void SetContext(SubtitleListController.Context context)
    {
        if (_currentButton != null) 
            _currentButton.Deselect ();
		
        // Both areas are hidden first so that exactly one is active after a valid switch.
        StylesGameObject.SetActive (false);
        ScrollGameObject.SetActive (false);

        switch (context) {
            case SubtitleListController.Context.Subtitles:
                _currentButton = SubtitlesButton;
                ScrollGameObject.SetActive(true);
                break;
            case SubtitleListController.Context.Language:
                _currentButton = LanguageButton;
                ScrollGameObject.SetActive(true);
                break;
            case SubtitleListController.Context.Style:
                _currentButton = StyleButton;
                StylesGameObject.SetActive(true);
                break;
            default:
                // An unknown value throws here, after the old tab was deselected and both areas
                // hidden.
                throw new ArgumentOutOfRangeException("context", context, null);
        }

        if (_currentButton != null) 
            _currentButton.Select ();
    }

    public void SetLeftMenuAvailable(bool enable)
    {
        // Enabling returns both tabs to a plain deselected state rather than selecting either one.
        if (enable)
        {
            LanguageButton.Deselect();
            StyleButton.Deselect();
        }
        else
        {
            LanguageButton.Disabled();
            StyleButton.Disabled();
        }
    }
}
