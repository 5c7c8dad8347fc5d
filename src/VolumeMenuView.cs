/*
 * Shows the mute sprite on the bottom icon when the slider reaches exactly 0, and the volume-down
 * sprite otherwise. It listens on the same slider that VolumeMenuController uses.
 */
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.UI;

public class VolumeMenuView : View
{
    public enum TopIcon
    {
        VolumeDown,
        Mute
    }
    
    [Header("Sprites")]
    [SerializeField] private Sprite volumeDownIcon;
    [SerializeField] private Sprite muteIcon;

    [Header("Components")] 
    [InspectorPopulated]
    public CustomSlider volumeSlider;

    [SerializeField]
    [InspectorPopulated]
    private Image downIcon;

    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();
        downIcon = InspectorUtils.GetComponentInChild<Image>(gameObject,"BottomIcon");
        volumeSlider = InspectorUtils.GetComponentInChild<CustomSlider>(gameObject, "VolumeSlider");
    }

    protected override void Awake()
    {
        base.Awake();
        volumeSlider.onValueChanged.AddListener(CheckVolumeZero);
    }

    void CheckVolumeZero(float currentVolume)
    {
        if (currentVolume == 0)
        {
            downIcon.sprite = muteIcon;
        }
        else if(downIcon.sprite!=volumeDownIcon)
        {
            downIcon.sprite = volumeDownIcon;
        }
    }
}
