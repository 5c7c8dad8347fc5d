/*
 * Clears the Google Photos album metadata whenever the state machine runs this action; the
 * controller argument is not used.
 */
using Platforms;
using Quabevia;
using UnityEngine;
using Solutions.GooglePhotosAPI;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/ClearAlbumMetadata")]
public class ClearAlbumMetadataAction : Action
{
    public override void Act(StateController controller)
    {
        GooglePhotos.ClearAlbumMetadata();
    }
}
