using System.Collections;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using Solutions.Platforms;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Keeps the slider and the platform volume in step, with the platform volume overlay paused while
/// changes settle. A slider change hides the overlay, applies the volume after 0.1 s and restores
/// the overlay 0.5 s later. A platform change while the menu is shown updates the slider and
/// restores the overlay after 0.5 s. currentVolume holds the last known value for both paths.
/// </summary>
public class VolumeMenuController : ViewController, IInspectorPopulable
{
    [SerializeField] [InspectorPopulated] 
    private VolumeMenuView _view;

    protected override View GetView() => _view;
    
    private float currentVolume;
    public void PopulateOnInspector()
    {
        _view = InspectorUtils.GetFirstComponentInHierarchy<VolumeMenuView>(gameObject);
    }

    private void Awake()
    {
        _view.volumeSlider.onValueChanged.AddListener(ChangeVolume);
    }

    private void OnVolumeChange()
    {
        currentVolume = PlatformService.Volume;
        if (_view.CurrentState == View.State.Shown)
        {
            DisableVolumeUi();
            // Setting the slider fires ChangeVolume, but currentVolume already equals the value,
            // so no volume write or coroutine follows.
            _view.volumeSlider.value = currentVolume;
            EnableVolumeUi(0.5f);
        }
    }
    
    void OnEnable()
    {
        _view.volumeSlider.value= PlatformService.Volume;
        // Assignment replaces any handler already on the event; OnDisable later removes this one.
        PlatformService.OnVolumeChange = OnVolumeChange;
    }
    
    /// <summary>
    /// Disabling stops this object's coroutines, so the overlay is restored here directly rather
    /// than by a pending delayed call. The handler is removed until OnEnable registers it again.
    /// </summary>
    private void OnDisable()
    {
        EnableVolumeUi();
        PlatformService.OnVolumeChange -= OnVolumeChange;
    }

    private void DisableVolumeUi()
    {
        PlatformService.SetVolumeUiActive(false);
    }

    private void EnableVolumeUi(float delay=0)
    {
        if (delay <= 0)
        {
            PlatformService.SetVolumeUiActive(true);
        }
        else
        {
            // StopAllCoroutines also cancels a pending DelayedUpdateVolume, so only the newest
            // delayed re-enable survives.
            StopAllCoroutines();
            StartCoroutine(EnableVolumeUiDelayed(delay));
        }
    }

    private IEnumerator EnableVolumeUiDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        EnableVolumeUi();
    }

    public void OpenMenu()
    {
        _view.FadeIn();
    }
    
    public void CloseMenuInstantly()
    {
        _view.HideInstantly();
    }

    public void CloseMenu()
    {
        _view.FadeOut();
    }

    private void ChangeVolume(float volume)
    {
        if (currentVolume != volume)
        {
            // Restarting the coroutine debounces drags: only a value left still for 0.1 s is
            // written to the platform.
            StopAllCoroutines();
            currentVolume = volume;
            StartCoroutine(DelayedUpdateVolume(volume));
        }
    }

    private IEnumerator DelayedUpdateVolume(float volume)
    {
        DisableVolumeUi();
        yield return new WaitForSeconds(.1f);
        PlatformService.Volume = volume;
        yield return new WaitForSeconds(.5f);
        EnableVolumeUi();
    }
}
