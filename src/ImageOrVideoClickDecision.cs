/*
 * True when a main-list click landed on an image or a video; a null selection fails the first
 * test, and the click flag is consumed only on a match, so clicks on folders, servers or Back
 * entries stay for other decisions.
 */
using Models.Content.File.TexturedFile;
using Models.Content.File.TexturedFile.Media.Image;
using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/ImageOrVideoClick")]
public class ImageOrVideoClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool fileClicked = GridList.MainListSelectedFile != null && 
                           (GridList.MainListSelectedFile is Models.Content.File.TexturedFile.Media.Image.Image || 
                           GridList.MainListSelectedFile is VRGallery.Video) &&
                           GridList.MainListButtonClicked;

        if(fileClicked)
        {
            GridList.MainListButtonClicked = false;
        }

        return  fileClicked;
    }
}
