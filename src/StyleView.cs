/*
 * Holds the subtitle style and alignment toggle buttons and tracks one selected button per group.
 * SetStyle and SetAlignment deselect the recorded button, select the button for the requested
 * value, and record whatever Select returns. PopulateOnInspector fills the buttons in by child
 * name.
 */
using System;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;

public class StyleView : View, IInspectorPopulable {

  [Header("Styles")]
  [BeginInspectorGroup]
  public ToggleButton Style1Button;
  public ToggleButton Style2Button;
  public ToggleButton Style3Button;
  
  [Header("Alignment")]
  public ToggleButton AlignmentTopButton;
  public ToggleButton AlignmentCenterButton;
  public ToggleButton AlignmentBottomButton;
  
  /// <summary>
  /// CurrentStyle and CurrentAlignment are assigned at runtime by SetStyle and SetAlignment;
  /// PopulateOnInspector does not set them.
  /// </summary>
  [Header("Read Only")]
  public ToggleButton CurrentStyle;
  
  [EndInspectorGroup]
  public ToggleButton CurrentAlignment;

  /// <summary>
  /// Child names must match exactly. The alignment buttons are looked up as TopButton, CenterButton
  /// and BottomButton.
  /// </summary>
  public void PopulateOnInspector() {
      Style1Button = InspectorUtils.GetComponentInChild<ToggleButton>(gameObject, "Style1Button");
      Style2Button = InspectorUtils.GetComponentInChild<ToggleButton>(gameObject, "Style2Button");
      Style3Button = InspectorUtils.GetComponentInChild<ToggleButton>(gameObject, "Style3Button");
      AlignmentTopButton = InspectorUtils.GetComponentInChild<ToggleButton>(gameObject, "TopButton");
      AlignmentCenterButton = InspectorUtils.GetComponentInChild<ToggleButton>(gameObject, "CenterButton");
      AlignmentBottomButton = InspectorUtils.GetComponentInChild<ToggleButton>(gameObject, "BottomButton");
  }

  public void SetStyle(StyleController.Style style) {
    // Deselection happens before the switch. An out-of-range style therefore throws after the old
    // button is already deselected, while CurrentStyle still refers to it.
    if (CurrentStyle) { CurrentStyle.Deselect(); }
    switch (style) {
      case StyleController.Style.Style1:
        CurrentStyle = Style1Button.Select();
        break;
      case StyleController.Style.Style2:
        CurrentStyle = Style2Button.Select();
        break;
      case StyleController.Style.Style3:
        CurrentStyle = Style3Button.Select();
        break;
      default:
        throw new ArgumentOutOfRangeException("style", style, null);
    }
  }

  public void SetAlignment(VRGallery.Alignment alignment) {
    // The same order applies here: the old alignment button is deselected before the new value is
    // checked.
    if (CurrentAlignment) { CurrentAlignment.Deselect(); }

    switch (alignment) {
      case VRGallery.Alignment.Top:
        CurrentAlignment = AlignmentTopButton.Select();
        break;
      case VRGallery.Alignment.Center:
        CurrentAlignment = AlignmentCenterButton.Select();
        break;
      case VRGallery.Alignment.Bottom:
        CurrentAlignment = AlignmentBottomButton.Select();
        break;
      default:
        throw new ArgumentOutOfRangeException("alignment", alignment, null);
    }
  }
}
