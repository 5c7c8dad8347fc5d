/*
 * Keeps a minimap rectangle sized, positioned and rotated to match a zoomable view. The parent's
 * scale holds the content's aspect ratio, and the rect's own scale shrinks as zoom grows.
 * KeepWithinBounds clamps the position to a range derived from that scale.
 */
using UnityEngine;

public class MinimapController : ViewController
{
    [SerializeField]
    private View _view;
    [SerializeField]
    private RectTransform _rectTransform;

    private Vector2 _minPos;
    private Vector2 _maxPos;

    private Vector3 _initialPos;

    private void Awake()
    {
        _initialPos = _rectTransform.localPosition;
    }

    public bool IsHidden()
    {
        return _view.isHidden;
    }

    protected override View GetView()
    {
        return _view;
    }

    public float GetAspectRatio()
    {
        return _rectTransform.parent.localScale.x / _rectTransform.parent.localScale.y;
    }

    public void SetMinimapSize(Vector2 size)
    {
        // Example: a size twice Zoom.InitialSize.x gives ratio 2 and a scale of 0.5.
        float ratio = size.x / Zoom.InitialSize.x;
        _rectTransform.localScale = new Vector3(1 / ratio, 1 / ratio, 1);
    }

    public void KeepWithinBounds()
    {
        Vector3 newPosition = _rectTransform.localPosition;
        // The allowed range is symmetric around the centre. Scale 0.5 gives -25 to 25 on each
        // axis, and scale 1 gives 0 to 0, which pins the rect at the centre.
        _minPos.x = 50f * (_rectTransform.localScale.x - 1);
        _minPos.y = 50f * (_rectTransform.localScale.y - 1);
        _maxPos = -_minPos;

        newPosition.x = Mathf.Clamp(newPosition.x, _minPos.x, _maxPos.x);
        newPosition.y = Mathf.Clamp(newPosition.y, _minPos.y, _maxPos.y);

        _rectTransform.localPosition = newPosition;
    }

    private void Hide()
    {
        Hide(true);
    }

    public void Hide(float time)
    {
        Invoke("Hide", time);
    }

    public override void Show(bool fade, UnityEngine.Events.UnityAction callback = null)
    {
        // Cancels any pending delayed Hide, which Invoke would call by name, so a minimap shown
        // again is not closed by an earlier timer.
        CancelInvoke();
        base.Show(fade, callback);
    }

    public Vector3 GetLocalPosition()
    {
        return _rectTransform.localPosition;
    }

    public void SetMinimapSize()
    {
        float ratio = Zoom.InitialSize.x / Zoom.InitialSize.y;
        Vector3 newScale = Vector3.zero;
        // Example: 1920x1080 gives (1, 0.5625, 1) and 1080x1920 gives (0.5625, 1, 1). A zero
        // initial size makes the ratio NaN, so both branches fail and the scale stays zero.
        if (ratio >= 1)
            newScale = new Vector3(1, 1 / ratio, 1);
        else if (Zoom.InitialSize != Vector2.zero)
            newScale = new Vector3(ratio, 1, 1);
        _rectTransform.parent.localScale = newScale;
    }

    public void ResetPosition()
    {
        _rectTransform.localPosition = new Vector3(0, 0, _rectTransform.localPosition.z);
    }

    public void Rotate(int orientation = 90)
    {
        Vector3 newScale = _rectTransform.parent.localScale;

        // Rotating the scale vector 90 degrees about Z and taking absolute values swaps x and y,
        // so (1, 0.5625, 1) becomes (0.5625, 1, 1).
        newScale = Quaternion.Euler(0, 0, orientation) * newScale;
        newScale = new Vector3(Mathf.Abs(newScale.x), Mathf.Abs(newScale.y), Mathf.Abs(newScale.z));
        _rectTransform.parent.localScale = newScale;
    }

    public void Move(Vector3 movement)
    {
        _rectTransform.localPosition += movement;
    }

    public void SetPosition(Vector3 position)
    {
        _rectTransform.localPosition = position;
    }
}
