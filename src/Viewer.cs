/*
 * Static viewer state: the current textured file, the view mode, the texture size the reorient
 * decision uses for angle limits, the angle view and several flags.
 */
using UnityEngine;
using Solutions.ContentManaging.Models;
using VRGallery;

public class Viewer
{
    public static TexturedFile CurrentFile;

    public static ViewMode CurrentViewMode;
    public static Vector2 TextureSize;
    public static Vector3 CurrentAngleView;

    public static bool AngleViewButtonClicked;

    public static bool CurrentFileUpdated;

    public static bool FirstFile;

    public static bool ClickedOut;

    public static bool AutoHideTimeout;

    public static bool ShowViewerIntro;
    public static bool ViewerIntroTimeOut;
}
