/*
 * Contract for subtitle display: a texture of a given size that is created, drawn into and
 * released, subtitle loading and style, a list refresh, and update and error callbacks from the
 * video service.
 */
using UnityEngine;

public interface ISubtitleController
{
    Texture CreateSubtitleTexture(Vector2 size);
    void SetSubtitle(string subtitlePath, string[] languages);
    void ReleaseSubtitleTexture();
    void SetSubtitleToTexture(string text);
    void SetSubtitleStyle(int style);
    void RefreshSubtitleList(string path);
    void OnSubtitleUpdated_VideoService(string msg);
    void OnSubtitleError_VideoService(string msg);
}
