/*
 * Decides whether to show the reorient message from how far the camera and the pointer ray have
 * turned away from the reorient container. The 180-degree and panorama modes use per-axis limits
 * derived from the texture size. Flat, 3D and unlisted modes use one total angle threshold. The
 * 360-degree and surround modes never show it. Both camera and ray must pass the limit, so turning
 * only one of them is not enough.
 */
using Solutions.VRBasics.Scripts;
using UnityEngine;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/ShowReorientMessage")]
public class ShowReorientMessageDecision : Decision
{
    [SerializeField] private float _angleThreshold;

    public override bool Decide(StateController controller)
    {
        ReorientStateController reorientController = (ReorientStateController) controller;

        switch (Viewer.CurrentViewMode)
        {
            case ViewMode.Normal180:
            case ViewMode.SideBySide180:
            case ViewMode.Panorama:
            case ViewMode.TopBottom180:
                return DecideByTextureSize(reorientController);
            case ViewMode.Normal2D:
            case ViewMode.SideBySide3D:
            case ViewMode.TopBottom3D:
            case ViewMode.None:
            default:
                return DecideByAngle(reorientController);
            case ViewMode.Normal360:
            case ViewMode.SideBySide360:
            case ViewMode.TopBottom360:
            case ViewMode.SurroundShot:
                return false;
        }
    }

    private bool DecideByAngle(ReorientStateController controller)
    {
        // Quaternion.Angle gives the whole angle between two rotations about any axis; with a
        // threshold of 30, both camera and ray must be more than 30 degrees off.
        Quaternion container = controller.ReorientController.transform.parent.rotation;
        float controllerAngle = Quaternion.Angle(container, SmoothPointer.RayDirectionRotation);
        float cameraAngle = Quaternion.Angle(container, SmoothPointer.MainCameraRotation);

        return controllerAngle > _angleThreshold && cameraAngle > _angleThreshold;
    }

    private static bool DecideByTextureSize(ReorientStateController controller)
    {
        Transform container = controller.ReorientController.transform.parent;

        // The width-based angle limits yaw (Y rotation), and the height-based angle limits pitch
        // (X rotation).
        float angleX = CalculateTextureAngle(Axis.X);
        bool isRotatedY = CalculateCameraRotation(container, Axis.Y) > angleX && CalculateControllerRotation(container, Axis.Y) > angleX;

        float angleY = CalculateTextureAngle(Axis.Y);
        bool isRotatedX = CalculateCameraRotation(container, Axis.X) > angleY && CalculateControllerRotation(container, Axis.X) > angleY;

        // One axis past its limit is enough.
        return isRotatedX || isRotatedY;
    }

    private static float CalculateTextureAngle(Axis axis)
    {
        switch (axis)
        {
            case Axis.X:
            default:
                // Example: a width of 4800 gives 360*4800/4800/2+25 = 205 and a width of 2400
                // gives 115. A limit above 180 is never exceeded, because DeltaAngle returns at
                // most 180.
                return 360 * Viewer.TextureSize.x / 4800 / 2 + 25;
            case Axis.Y:
                return 360 * Viewer.TextureSize.y / 4800 / 2 + 25;
        }
    }

    private static float CalculateCameraRotation(Component component, Axis axis)
    {
        switch (axis)
        {
            case Axis.X:
            default:
                // DeltaAngle wraps into [-180, 180], so 350 against 10 degrees gives 20, not 340;
                // Abs removes the direction.
                return Mathf.Abs(Mathf.DeltaAngle(SmoothPointer.MainCameraRotation.eulerAngles.x, component.transform.rotation.eulerAngles.x));
            case Axis.Y:
                return Mathf.Abs(Mathf.DeltaAngle(SmoothPointer.MainCameraRotation.eulerAngles.y, component.transform.rotation.eulerAngles.y));
        }
    }

    private static float CalculateControllerRotation(Component component, Axis axis)
    {
        switch (axis)
        {
            case Axis.X:
            default:
                return Mathf.Abs(Mathf.DeltaAngle(SmoothPointer.RayDirectionRotation.eulerAngles.x, component.transform.rotation.eulerAngles.x));
            case Axis.Y:
                return Mathf.Abs(Mathf.DeltaAngle(SmoothPointer.RayDirectionRotation.eulerAngles.y, component.transform.rotation.eulerAngles.y));
        }
    }

    /// <summary>
    /// Selects which Euler component the angle helpers compare.
    /// </summary>
    private enum  Axis
    {
        X, Y
    }
}
