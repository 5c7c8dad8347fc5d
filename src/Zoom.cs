/*
 * Static state shared by the gallery's pan and zoom actions. The actions that change the zoom
 * factor keep it between MinZoom 1 and MaxZoom 2.5.
 */
using UnityEngine;
using Solutions.InputManager.Scripts;

public class Zoom {

  public const float MinZoom = 1f;
  public const float MaxZoom = 2.5f;
  public static float FirstTapTime;
  public static Vector3 LastRayPosition;
  public static Vector2 LastTouchPosition;
  public static Vector2 DeltaTouch;
  public static Vector2 InitialSize;
  public static float ClickStartTime;
  public static float ZoomAmount;
  public static bool HasTouchedDown;
  public static bool IsZoomingIn;
}
