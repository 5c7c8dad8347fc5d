/*
 * List button for a subtitle file or a subtitle language. Setup fills the title and folder path
 * from the content, clears the animator's Selected flag and makes the button clickable.
 * SetSelected and SetToggled drive the animator and block clicks on a selected file. SetButtonType
 * sets the animator's IsLanguage flag.
 */
using Solutions.CustomAnimator;
using UnityEngine;
using UnityEngine.UI;

public class SubtitleButton : GalleryButton {
  [SerializeField]
  private CustomAnimator animator;

  [SerializeField]
  private Text titleText;
  
  [SerializeField]
  private Text pathText;

  [SerializeField]
  private Image icon;

  public override void PopulateOnInspector() {
    base.PopulateOnInspector();
    animator = Solutions.InspectorPopulable.InspectorDrawer.InspectorUtils.GetFirstComponentInHierarchy<CustomAnimator>(gameObject);
    titleText = Solutions.InspectorPopulable.InspectorDrawer.InspectorUtils.GetComponentInChild<Text>(gameObject, "TitleText");
    pathText = Solutions.InspectorPopulable.InspectorDrawer.InspectorUtils.GetComponentInChild<Text>(gameObject, "PathText");
    icon = Solutions.InspectorPopulable.InspectorDrawer.InspectorUtils.GetComponentInChild<Image>(gameObject, "Icon");
  }

  public override void Setup(Solutions.ContentManaging.Models.Content file) {
    base.Setup(file);
    icon.gameObject.SetActive(true);
    if (file is VRGallery.Subtitle) {
      var subtitle = file as VRGallery.Subtitle;
      titleText.text = subtitle.DisplayName;
      // No path is shown for index 0, empty data, or data no longer than the name plus one
      // separator character.
      if (subtitle.Index == 0 || string.IsNullOrEmpty(subtitle.Data) || subtitle.Data.Length <= file.DisplayName.Length + 1) {
        pathText.text = string.Empty;
      }
      else {
        // Strips the name and one separator from the end of Data: "/subs/a.srt" with name "a.srt"
        // gives "/subs".
        pathText.text = subtitle.Data.Substring(0, subtitle.Data.Length - subtitle.DisplayName.Length - 1);
      }
    } else if (file is VRGallery.LangSubtitle) {
      titleText.text = file.DisplayName;
      pathText.text = string.Empty;
    } else {
      // Any other content type hides the button, but the animator and interactable reset below
      // still run.
      SetActive(false);
    }
    animator.SetBool("Selected", false);
    SetButtonInteractable(true);
  }

  public override void SetActive(bool enable) {
    base.SetActive(enable);
    // Marks the text and icon materials dirty so the UI refreshes their materials after the active
    // state changes.
    pathText.SetMaterialDirty();
    titleText.SetMaterialDirty();
    icon.SetMaterialDirty();
  }

  public void SetSelected(bool selected) {
    if (selected) {
      animator.SetBool("Selected", true);
      // A selected language entry stays clickable; a selected subtitle file does not.
      SetButtonInteractable(File is VRGallery.LangSubtitle);
    }
    else {
      animator.SetBool("Selected", false);
      SetButtonInteractable(true);
    }
  }

  public void SetToggled(bool selected) {
    SetSelected(selected);
    // The Highlighted trigger fires only when selecting, not when clearing.
    if (selected) animator.SetTrigger("Highlighted");
  }

  public override void Reset() {
    base.Reset();
    titleText.text = string.Empty;
    pathText.text = string.Empty;
    icon.gameObject.SetActive(false);
  }

  public void SetButtonType(SubtitleListController.Context context) {
    if (context == SubtitleListController.Context.Language) {
      animator.SetBool("IsLanguage", true);
    }
    else {
      animator.SetBool("IsLanguage", false);
    }
  }
}
