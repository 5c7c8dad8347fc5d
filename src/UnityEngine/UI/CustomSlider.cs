namespace UnityEngine.UI
{
    /// <summary>
    /// The app's slider type for the volume and brightness menus; it behaves as Slider.
    /// </summary>
    [AddComponentMenu("UI/Custom Slider", 34)]
    public class CustomSlider : Slider
    {
    }
}
