/*
 * Forwards subtitle requests to a singleton Java VideoController through Unity's Android bridge,
 * and wraps the native subtitle texture it exposes as a Unity external texture. The constructor
 * fetches the Java instance and registers the given object name. Every other method calls that
 * instance directly, so construction must succeed before any of them run. The two video-service
 * callbacks do nothing here.
 */
using UnityEngine;

public class AndroidSubtitleController : ISubtitleController {

  private AndroidJavaObject javaObject;
  private Texture2D texture;

  public AndroidSubtitleController(string name) {
    AndroidJavaClass j = new AndroidJavaClass("com.quavilor.androidvrvideo.VideoController");
    //Get the current java object instance and store as an object for use later.
    javaObject = j.CallStatic<AndroidJavaObject>("getInstance");

    javaObject.Call("setSubtitleObjectName", name);
  }

  public Texture CreateSubtitleTexture(Vector2 size) {
    int textureId = GetSubtitleTexture();
    // Each call replaces the previous wrapper and destroys it, so this class holds one Texture2D
    // at a time.
    if (texture != null) {
      Object.Destroy(texture);
    }
    // The size is truncated to whole pixels, so (512.7, 128.2) gives 512x128. The texture has no
    // mipmaps and is not linear.
    texture =
       Texture2D.CreateExternalTexture((int)size.x, (int)size.y, TextureFormat.RGBA32, false, false,
         new System.IntPtr(textureId));
    // Clamp keeps edge pixels from wrapping in from the opposite side when the texture is sampled.
    texture.wrapMode = TextureWrapMode.Clamp;
    return texture;
  }

  public int GetSubtitleTexture() {
    return javaObject.Call<int>("getSubtitleTexture");
  }

  public void RefreshSubtitleList(string path) {
    javaObject.Call("refreshSubtitleList", path);
  }

  public void ReleaseSubtitleTexture() {
    javaObject.Call("releaseSubtitleTexture");
  }

  public void SetSubtitle(string subtitlePath, string[] languages) {
    javaObject.Call("setSubtitle", subtitlePath, languages);
  }

  public void SetSubtitleStyle(int style) {
    javaObject.Call("setSubtitleStyle", style);
  }

  public void SetSubtitleToTexture(string text) {
    javaObject.Call("setSubtitleToTexture", text);
  }

  public void OnSubtitleUpdated_VideoService(string msg) {}
  public void OnSubtitleError_VideoService(string msg) {}
}
