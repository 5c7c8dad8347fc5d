// Stand-in for the Oculus SDK's OVRCameraRig (Oculus Integration, global namespace): the head
// camera rig, with only the per-eye switch that the app sets.
using UnityEngine;

/// <summary>
/// Head camera rig. It renders through the center-eye camera, or, with per-eye cameras on, through
/// a left and a right camera so each eye can see its own half of a stereo image.
/// </summary>
public class OVRCameraRig : MonoBehaviour
{
    [SerializeField] private Camera centerEyeCamera;
    [SerializeField] private Camera leftEyeCamera;
    [SerializeField] private Camera rightEyeCamera;

    [SerializeField] private bool _usePerEyeCameras;

    public bool usePerEyeCameras
    {
        get { return _usePerEyeCameras; }
        set
        {
            _usePerEyeCameras = value;
            Apply();
        }
    }

    private void Awake()
    {
        Apply();
    }

    /// <summary>
    /// Exactly one of the two setups renders; a missing camera is left alone.
    /// </summary>
    private void Apply()
    {
        if (centerEyeCamera != null)
            centerEyeCamera.enabled = !_usePerEyeCameras;
        if (leftEyeCamera != null)
            leftEyeCamera.enabled = _usePerEyeCameras;
        if (rightEyeCamera != null)
            rightEyeCamera.enabled = _usePerEyeCameras;
    }
}
