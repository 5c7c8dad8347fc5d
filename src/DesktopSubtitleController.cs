/*
 * No-op ISubtitleController: every call is accepted and ignored, and CreateSubtitleTexture returns
 * null. Callers must therefore cope with having no subtitle texture.
 */
using UnityEngine;

public class DesktopSubtitleController : ISubtitleController {

  public DesktopSubtitleController() {}

  public void RefreshSubtitleList(string path) {}

  public void ReleaseSubtitleTexture() {}

  public void SetSubtitle(string subtitlePath, string[] languages) {}

  public void SetSubtitleStyle(int style) {}

  public void SetSubtitleToTexture(string text) {}

  public void OnSubtitleUpdated_VideoService(string msg) {}
  public void OnSubtitleError_VideoService(string msg) {}

  public Texture CreateSubtitleTexture(Vector2 size) {
    return null;
  }
}
