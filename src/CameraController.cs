/*
 * Switches the camera rig's per-eye cameras for stereo view modes. SetupViewMode only records in
 * currentState whether the mode is a side-by-side or top-bottom layout. The rig follows that value
 * when Set3DAvailable(true) restores it, while Set3DAvailable(false) turns per-eye cameras off
 * without forgetting it. Any other mode resets both to off at once.
 */
using UnityEngine;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;

public class CameraController : MonoBehaviour, IInspectorPopulable
{
	[SerializeField]
    [InspectorPopulated]
	private OVRCameraRig cameraRig;

	bool currentState = false;
	public Transform mainCameraTransform;

	void Awake()
	{
		mainCameraTransform = Camera.main.transform;

		Reset ();
	}

    public void PopulateOnInspector()
    {
        cameraRig = InspectorUtils.GetFirstComponentInHierarchy<OVRCameraRig>(gameObject);
    }

    /// <summary>
    /// Unity also calls a method with this name in the editor when the component is reset.
    /// </summary>
    public void Reset ()
	{
		cameraRig.usePerEyeCameras = currentState = false;
	}

    private void DisableDualCamera ()
	{
	    cameraRig.usePerEyeCameras = false;
	}

	private void RestorePreviousState ()
	{
        cameraRig.usePerEyeCameras = currentState;
	}

	public void SetupViewMode(VRGallery.ViewMode viewMode)
	{
		switch (viewMode)
		{
			case VRGallery.ViewMode.SideBySide3D:
			case VRGallery.ViewMode.SideBySide360:
			case VRGallery.ViewMode.SideBySide180:
			case VRGallery.ViewMode.TopBottom3D:
			case VRGallery.ViewMode.TopBottom360:
			case VRGallery.ViewMode.TopBottom180:
				currentState = true;
				break;
			default:
				Reset();
				break;
		}
	}

	public void Set3DAvailable(bool value)
	{
		if (value)
		{
			RestorePreviousState ();
		}
		else
		{
			DisableDualCamera ();
		}
	}
}
