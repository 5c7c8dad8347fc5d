/*
 * Contract for starting app services and for reading a requested file or album, the setup mode,
 * and the deep-link type, seek and play flag.
 */
using UnityEngine;

using Solutions.ContentManaging.Models;

public interface IMediaController
{
    void CreateApplicationServices();
    Content RequestFileFromPath();
    File RequestAlbumFromPath();
    int GetDeepLinkFileType();
    int getSetupMode();
    int GetDeepLinkSeek();
    bool GetDeepLinkNeedPlay();
}
