/// <summary>
/// Callbacks for when a menu shows or hides and when click-out detection starts or stops.
/// </summary>
public interface MenuObserver
{
    void OnMenuShow();
    void OnMenuHide();

    void OnStartClickOutDetection();

    void OnStopClickOutDetection();
}
