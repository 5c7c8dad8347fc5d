/*
 * Holds the UI and media controller references that the gallery's state-machine actions and
 * decisions reach by casting their StateController to this type. The other fields are public and
 * not hidden, so they are set in the Inspector; SplashController is hidden from it and looked up
 * at runtime by FillReferences instead.
 */
using Solutions.CustomAnimator;
using Grid.Controllers;
using Solutions.MediaPlayer.Gif;
using Solutions.MediaPlayer.Reticle;
using Solutions.MediaPlayer.Video;
using Quabevia;
using UnityEngine;

/// <summary>
/// Each action casts its StateController to this type, so attaching these actions to another
/// StateController subclass makes those casts throw InvalidCastException.
/// </summary>
public class GalleryStateController : ReorientStateController
{
    public HomeController HomeController;
    public SideListController SideListController;
    public MainListController MainListController;
    /// <summary>
    /// Hidden from the Inspector because FillReferences assigns it at runtime, replacing any value
    /// set there.
    /// </summary>
    [HideInInspector] public SplashController SplashController;
    public StoryListController StoryListController;
    public ViewerListController ViewerListController;
    public ViewerController ViewerController;
    public MenuController MenuController;
    public BackUIController BackUiController;
    public ScreenTitleController ScreenTitleController;
    public GridSubActionController GridSubActionController;
    public LoadingController LoadingController;
    public DeepLinkRobot DeepLinkRobot;
    public SortByController SortByController;
    public HandheldMenuController HandheldMenuController;
    public AngleViewerController AngleViewerController;
    public CameraController CameraController;
    public SlideshowMediaPlayer SlideshowMediaPlayer;
    public ViewModeController ViewModeController;
    public GifMediaPlayer GifPlayer;
    public SkyboxController SkyboxController;
    public MoreInfoController MoreInfoController;
    public HorizontalListController HorizontalListController;
    public VideoListController VideoListController;
    public VideoReticleController VideoReticleController;
    public SubtitleController SubtitleController;
    public VideoMediaPlayer VideoMediaPlayer;
    public ReticleMediaPlayer ReticleMediaPlayer;
    public MoreSubMenuController MoreSubMenuController;
    public VolumeMenuController VolumeMenuController;
    public MinimapController MinimapController;
    public DeepLinkController DeepLinkController;
    public ViewerIntroController ViewerIntroController;
    public SeekBySwipeController SeekBySwipeController;
    public ToastController ToastController;
    public AccountPopupController AccountPopupController;
    
    public NewAccountScreenController NewAccountScreenController;
    public CloudHeaderController CloudHeaderController;

    public DialogController DialogController;
    public AccountListController AccountListController;
    
    public SubtitleListController SubtitleListController;
    public StyleController StyleController;

    /// <summary>
    /// FindObjectOfType returns the first active SplashController in the loaded scenes, or null
    /// when there is none, so SplashController can stay null.
    /// </summary>
    protected override void FillReferences()
    {
        SplashController = FindObjectOfType<SplashController>();
    }
}
