using Solutions.ContentManaging.Models;
using VRGallery;

/// <summary>
/// Shared playback state. IsPlaying records whether playback should resume after a seek.
/// </summary>
public class Player
{
    public static bool CurrentFileUpdated;

    /// <summary>
    /// This is the video that is being played
    /// </summary>
    public static Content CurrentFile;

    public static AspectRatio CurrentAspectRatio = AspectRatio.X1;
    public static bool Completed;
    public static bool IsPlaying;
}
