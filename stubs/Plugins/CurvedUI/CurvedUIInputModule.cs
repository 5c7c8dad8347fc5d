// Stand-in for the CurvedUI plug-in's input module (CurvedUIInputModule): the ray and button state
// a "custom controller" feeds to CurvedUI. The app uses it without importing namespace CurvedUI, so
// it is declared in the global namespace. The values are only stored; a host can read them back.
using UnityEngine;

public class CurvedUIInputModule : MonoBehaviour
{
    /// <summary>The ray CurvedUI casts into the curved canvases when the control method is a custom ray.</summary>
    public static Ray CustomControllerRay { get; set; }

    /// <summary>Whether the custom controller's button is held.</summary>
    public static bool CustomControllerButtonDown { get; set; }
}
