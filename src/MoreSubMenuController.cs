/*
 * Hooks up five buttons of the "more" sub menu so that each click only raises a static flag on
 * MoreMenu for other code to act on. The videos button also hands the currently playing file to
 * HorizontalList. SetupViewMode turns a view mode into a view context: the three 360 video modes
 * get Video360, and every other mode gets Video. Other calls pass straight through to
 * MoreSubMenuView.
 */
using System;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class MoreSubMenuController : ViewController, IInspectorPopulable {
    [SerializeField] [InspectorPopulated] private MoreSubMenuView _view;

    private void Awake() {
        _view.VideosButton.onClick.AddListener(() => {
            SetClickTrigger(out MoreMenu.VideoListButtonClicked);
            // Copies the player's current file to HorizontalList in the same click as the flag is
            // raised, so both are set before either is read.
            HorizontalList.CurrentFile = Player.CurrentFile;
        });
        _view.ViewModeButton.onClick.AddListener(() => {
            SetClickTrigger(out MoreMenu.ViewModeMenuButtonClicked);
        });
        _view.SubtitleButton.onClick.AddListener(() => {
            SetClickTrigger(out MoreMenu.SubtitleButtonClicked);
        });
        _view.ReorientButton.onClick.AddListener(() => {
            SetClickTrigger(out MoreMenu.ReorientButtonClicked);
        });
        _view.BrightnessButton.onClick.AddListener(() => {
            SetClickTrigger(out MoreMenu.BrightnessButtonClicked);
        });
    }

    private static void SetClickTrigger(out bool trigger) {
        trigger = true;
    }

    public void PopulateOnInspector() {
        // Looks for the MoreSubMenuView on a child found using this object's own name.
        _view = InspectorUtils.GetComponentInChild<MoreSubMenuView>(gameObject, gameObject.name);
    }

    public void SetContext(MoreSubMenuView.Context context) {
        _view.SetContext(context);
    }

    public void SetupViewMode(VRGallery.ViewMode viewMode) {
        switch (viewMode) {
            case VRGallery.ViewMode.Normal360:
            case VRGallery.ViewMode.SideBySide360:
            case VRGallery.ViewMode.TopBottom360:
                SetContext(MoreSubMenuView.Context.Video360);
                break;
            case VRGallery.ViewMode.Panorama:
            case VRGallery.ViewMode.SurroundShot:
            case VRGallery.ViewMode.Normal180:
            case VRGallery.ViewMode.SideBySide3D:
            case VRGallery.ViewMode.SideBySide180:
            case VRGallery.ViewMode.TopBottom3D:
            case VRGallery.ViewMode.TopBottom180:
            case VRGallery.ViewMode.Normal2D:
            case VRGallery.ViewMode.None:
            default:
                // None, unlisted values and every non-360 mode get the plain Video context.
                SetContext(MoreSubMenuView.Context.Video);
                break;
        }
    }

    protected override View GetView() {
        return _view;
    }

    public void SetSubtitleInteractable(bool interactable) {
        _view.SetSubtitleInteractable(interactable);
    }
}
