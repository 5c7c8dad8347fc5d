/*
 * Clears the Google Photos metadata whenever the state machine runs this action, ignoring the
 * controller argument it receives.
 */
using Platforms;
using Quabevia;
using UnityEngine;
using Solutions.GooglePhotosAPI;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ClearGooglePhotosMetadata")]
public class ClearGooglePhotosMetadataAction : Action
{
    public override void Act(StateController controller)
    {
        GooglePhotos.ClearMetadata();
    }
}
