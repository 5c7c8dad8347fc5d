/*
 * Adds up time while the pointer is outside and click-out detection is on, and raises
 * Viewer.AutoHideTimeout once the total passes the serialized limit.
 */
using UnityEngine;
using UnityEngine.UI;
using VRGallery;

public class AutoHide : MonoBehaviour
{
    [SerializeField] private float _autoHideTime;
    
    /// <summary>
    /// Static, so every instance and ResetAutoHideTime share one counter.
    /// </summary>
    private static float _pointerOutTime;

    private void OnEnable()
    {
        _pointerOutTime = 0;
    }

    private void Update()
    {
        if (PointerInDetector.PointerIn || !ClickOutDetector.Detect)
        {
            _pointerOutTime = 0;
            return;
        }

        _pointerOutTime += Time.deltaTime;

        if (_pointerOutTime <= _autoHideTime)
            return;

        _pointerOutTime = 0;
        Viewer.AutoHideTimeout = true;
    }

    public static void ResetAutoHideTime()
    {
        _pointerOutTime = 0;
    }
}
