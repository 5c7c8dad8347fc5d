/*
 * Editor-created asset bundling a grid button colour with icon sprites for video, photo, location
 * and folder entries, so list code can share one set of references.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ResourceSets/MainListResources")]
public class MainListResources : ScriptableObject
{
    public Color GridButtonColor;

    [Header("Icons")] 
    public Sprite VideoErrorIcon;
    public Sprite Video360Icon;
    public Sprite Video2DIcon;
    
    public Sprite PhotoErrorIcon;
    public Sprite Photo360Icon;
    public Sprite PhotoPanoramaIcon;
    public Sprite PhotoSurroundIcon;
    
    public Sprite LocationIcon;

    //Used for network folder icon
    public Sprite FolderNetworkIcon;
    //  Used for USB drive icon
    public Sprite FolderUsbIcon;
    public Sprite PlayFlat;
}
