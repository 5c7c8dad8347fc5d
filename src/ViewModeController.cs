/*
 * Wires each view-mode button of the view to set Viewer.CurrentViewMode and raise
 * ViewerViewMode.ClickedViewMode, and wires the close button to raise Close.CloseButtonClicked.
 * Nothing in this class reads those flags back. The setup and icon calls pass straight through to
 * the view.
 */
using Solutions.InspectorPopulable;
using UnityEngine;

public class ViewModeController : ViewController, IInspectorPopulable
{
    [SerializeField] private ViewModeView _view;

    public void PopulateOnInspector()
    {
        _view = GetComponentInChildren<ViewModeView>(true);
    }

    private void Awake()
    {
        var modes = _view.modes;
        foreach (var mode in modes)
        {
            // The copy keeps each listener bound to its own button's mode.
            var mode1 = mode;
            mode.button.onClick.AddListener(() => { ClickViewModeButton(mode1.viewMode); });
        }
        _view.closeButton.onClick.AddListener(CloseViewModeClick);
    }

    private static void CloseViewModeClick()
    {
        Close.CloseButtonClicked = true;
    }

    public void SetupViewMode(VRGallery.ViewMode viewMode)
    {
        _view.SetupViewMode(viewMode);
    }

    public void SetViewModeIconType(VRGallery.ViewModeIconType fileType)
    {
        _view.SetViewModeIconType(fileType);
    }

    private static void ClickViewModeButton(VRGallery.ViewMode viewMode)
    {
        ViewerViewMode.ClickedViewMode = true;
        // the surround image have the same type as equirectangular image, must differ it as different view type
        if (Viewer.CurrentFile is Models.Content.File.TexturedFile.Media.Image.SurroundImage && viewMode == VRGallery.ViewMode.Normal360)
        {
            // For example, Normal360 clicked while a SurroundImage is shown becomes SurroundShot,
            // which ViewerController.SetupViewMode sends to the surround layout instead of the 360
            // sphere.
            Viewer.CurrentViewMode = VRGallery.ViewMode.SurroundShot;
        }
        else
        {
            Viewer.CurrentViewMode = viewMode;
        }
    }

    protected override View GetView()
    {
        return _view;
    }
}
