/*
 * Picks a small type badge for a grid cell from the content's kind and flags, taking the sprites
 * from MainListResources. The Image is hidden whenever no sprite applies. The component's own
 * object is turned on by SetIcon and off by Reset.
 */
using Solutions.ContentManaging.Models;
using Models.Content.File.TexturedFile.Media.Image;
using UnityEngine;
using VRGallery;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;

public class GridButtonIcon : MonoBehaviour, IInspectorPopulable
{
    [SerializeField] private MainListResources _resources;
    [SerializeField, InspectorPopulated]  private UnityEngine.UI.Image _icon;

    public void PopulateOnInspector()
    {
        _icon = GetComponentInChildren<UnityEngine.UI.Image>(true);
    }

    public void SetColor(Color color)
    {
        _icon.color = color;
    }

    public void Reset()
    {
        gameObject.SetActive(false);
    }

    public void SetAllDirty()
    {
        _icon.SetAllDirty();
    }

    private void SetIconSprite(Sprite newSprite)
    {
        _icon.sprite = newSprite;
        // Hiding the Image for a null sprite keeps an empty white box from showing.
        _icon.gameObject.SetActive(newSprite != null);
    }

    public void SetIcon(Content content)
    {
        gameObject.SetActive(true);
        Media media = content as Media;
        if (media != null)
        {
            // For videos, the corrupted state wins over 360: a corrupted 360 video gets the error
            // icon.
            if (media is Video)
            {
                if (media.IsCorrupted)
                    SetIconSprite(_resources.VideoErrorIcon);
                else if (media.Is360)
                    SetIconSprite(_resources.Video360Icon);
                else
                    SetIconSprite(_resources.Video2DIcon);
            }
            else if (content is Image)
            {
                // Photos are checked in this order: corrupted, panorama, surround, then 360. A
                // flat, intact photo gets no badge.
                if ((content as Image).IsCorrupted)
                    SetIconSprite(_resources.PhotoErrorIcon);
                else if (media is PanoramaImage)
                    SetIconSprite(_resources.PhotoPanoramaIcon);
                else if (media is SurroundImage)
                    SetIconSprite(_resources.PhotoSurroundIcon);
				else if (media.Is360)
					SetIconSprite(_resources.Photo360Icon);
                else
                    SetIconSprite(null);
            }
        }
        else
        {
            // Content that is not Media gets no badge, yet this object stays active.
            SetIconSprite(null);
        }
    }
}
