using UnityEngine;
using VRGallery;
using Solutions.ContentManaging.Models;

public class DeepLinkController : MonoBehaviour
{
    Content mediaFile = null;
    File sideListFile = null;
    DeepLinkFileType deepLinkFileType = DeepLinkFileType.None;
    int seekTime = 0;
    bool needPlay = false;

    public DeepLinkController()
    {
    }

    void Reset()
    {
        mediaFile = null;
        sideListFile = null;
        deepLinkFileType = DeepLinkFileType.None;
        seekTime = 0;
        needPlay = false;
    }

    public bool HasDeepLinkData()
    {
        return GalleryService.MediaController.GetDeepLinkFileType() != (int)DeepLinkFileType.None;
    }

    public int GetSeekTime()
    {
        return seekTime;
    }

    public bool NeedToPlayVideo()
    {
        return needPlay;
    }

    public File GetSideListFile()
    {
        return sideListFile;
    }

    /** Use this method to start playback/watch a media, getting the data from controller. */
    public Content LoadDeepLinkData()
    {
        // Clears what a previous deep link left behind, so a picture link never inherits an old
        // side list, seek time or play flag.
        Reset();

        // The raw int from the media controller is cast straight to the enum, so its values must
        // stay 0 for album media, 2 for picture media and -1 for none.
        deepLinkFileType = (DeepLinkFileType)GalleryService.MediaController.GetDeepLinkFileType();
        switch(deepLinkFileType)
        {
            case DeepLinkFileType.AlbumMedia:
            {
                mediaFile = GalleryService.MediaController.RequestFileFromPath(); // get file from path

                if (mediaFile != null)
                {
                    // The album is only requested once the file itself resolved; with no file, the
                    // side list stays null.
                    sideListFile = GalleryService.MediaController.RequestAlbumFromPath(); // get file list from path (create album)
                }
                break;
            }
            case DeepLinkFileType.PictureMedia:
            // Any unknown type, including None, takes the single-file path.
            default:
            {
                mediaFile = GalleryService.MediaController.RequestFileFromPath(); // so, get file from path
                break;
            }
        }

        // Seek time and play flag are read only for videos; for pictures they keep the zero and
        // false set by Reset.
        if(mediaFile != null && mediaFile is Video)
        {
            seekTime = GalleryService.MediaController.GetDeepLinkSeek(); // get deep link seek from media file
            needPlay = GalleryService.MediaController.GetDeepLinkNeedPlay(); // get deep link play status from media file
        }

        return mediaFile;
    }

    /** Use this method to mock tab clicks (so you can pass data to it), calling tab selection. */
    public Tab GetTabFromDeepLinkData()
    {
        Tab tabToClick;
        // Uses the type stored by the last LoadDeepLinkData call, so that call must come first;
        // before it, this returns Pictures.
        switch(deepLinkFileType)
        {
            case DeepLinkFileType.AlbumMedia:
            {
                tabToClick = Tab.Album;
                break;
            }
            case DeepLinkFileType.PictureMedia:
            default:
            {
                tabToClick = Tab.Pictures;
                break;
            }
        }
        return tabToClick;
    }

    enum DeepLinkFileType
    {
        PictureMedia = 2,
        AlbumMedia = 0,
        None = -1
    }
}
