/*
 * Applies the config file's texture-size override to the gallery's video player when the scene
 * starts.
 */
using UnityEngine;

public class CfgStarter : MonoBehaviour
{
    [SerializeField] private GalleryStateController _sc;

    private void OnValidate()
    {
        if (_sc == null)
        {
            _sc = GetComponent<GalleryStateController>();
        }
    }

    private void Awake()
    {
        // This first access to Cfg triggers its static constructor, which is when the file is
        // read.
        _sc.VideoMediaPlayer.MaxTextureDimension = Cfg.MaxTextureDimension(_sc.VideoMediaPlayer.MaxTextureDimension);
    }
}
