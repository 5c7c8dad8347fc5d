/*
 * Answers the same media queries without Android: deep-link and setup values are fixed, both file
 * requests yield null, and the OTG service is pointed once at a folder beside the project so USB
 * mounting can be exercised in the editor.
 */
using Solutions.ContentManaging.Models;
using UnityEngine;

public class EditorMediaController : IMediaController {
    public void CreateApplicationServices() {
        var applicationServices = new GameObject("ApplicationServices");
        var otgMountReceiverObj = applicationServices.AddComponent<OTGService>(); //OTG
        // Calls the mount handler directly, in place of the Android receiver callback, with a path
        // two directories above Application.dataPath.
        otgMountReceiverObj.OnOtgMountChange(Application.dataPath + "/../../VRGallery_Desktop/Storage/USB");
        Object.DontDestroyOnLoad(applicationServices);
    }

    public Solutions.ContentManaging.Models.Content RequestFileFromPath() => null;

    public File RequestAlbumFromPath() => null;

    public int GetDeepLinkFileType() => -1;

    public int getSetupMode() => 1;

    public int GetDeepLinkSeek() => 0;

    public bool GetDeepLinkNeedPlay() => false;
}
