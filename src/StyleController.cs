/*
 * Connects the subtitle style and alignment buttons to SubtitlePopup's static state and restores
 * the saved choices at start-up. Each click sets a change flag on SubtitlePopup together with the
 * chosen value. Awake then reads the stored style and alignment from PlayerPrefs and highlights
 * the matching buttons through StyleView.
 */
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;

public class StyleController : MonoBehaviour, IInspectorPopulable {

  [InspectorPopulated]
  public StyleView view;

  /// <summary>
  /// The values are not in name order (Style2 is 2, Style3 is 1). The int value is what PlayerPrefs
  /// holds and what SubtitlePopup receives, so these numbers must stay fixed.
  /// </summary>
  public enum Style {
    Style1 = 0,
    Style2 = 2,
    Style3 = 1
  }

  public void PopulateOnInspector() {
    view = InspectorUtils.GetFirstComponentInHierarchy<StyleView>(gameObject);
  }

  private void Awake() {
    view.Style1Button.onClick.AddListener(() => {
      SubtitlePopup.ChangeCurrentStyle = true;
      SubtitlePopup.CurrentStyle = (int)Style.Style1;
    });

    view.Style2Button.onClick.AddListener(() => {
      SubtitlePopup.ChangeCurrentStyle = true;
      SubtitlePopup.CurrentStyle = (int)Style.Style2;
    });

    view.Style3Button.onClick.AddListener(() => {
      SubtitlePopup.ChangeCurrentStyle = true;
      SubtitlePopup.CurrentStyle = (int)Style.Style3;
    });

    view.AlignmentTopButton.onClick.AddListener(() => {
      SubtitlePopup.ChangeCurrentAlignment = true;
      SubtitlePopup.CurrentAlignment = VRGallery.Alignment.Top;
    });

    view.AlignmentCenterButton.onClick.AddListener(() => {
      SubtitlePopup.ChangeCurrentAlignment = true;
      SubtitlePopup.CurrentAlignment = VRGallery.Alignment.Center;
    });

    view.AlignmentBottomButton.onClick.AddListener(() => {
      SubtitlePopup.ChangeCurrentAlignment = true;
      SubtitlePopup.CurrentAlignment = VRGallery.Alignment.Bottom;
    });

    // SetStyle casts the stored int unchecked, and StyleView throws if it is not 0, 1 or 2.
    var style = PlayerPrefs.GetInt("StyleKey", (int)Style.Style1);
    SetStyle(style);

    // The int read here, whether saved or the default, is cast to the enum unchecked, and
    // StyleView.SetAlignment throws for any value other than Top, Center or Bottom.
    var alignment = PlayerPrefs.GetInt("AlignmentKey", -25);
    SetAlignment((VRGallery.Alignment)alignment);
  }

  public void SetAlignment(VRGallery.Alignment alignment) {
    view.SetAlignment(alignment);
  }

  public void SetStyle(int style) {
    view.SetStyle((Style)style);
  }
}
