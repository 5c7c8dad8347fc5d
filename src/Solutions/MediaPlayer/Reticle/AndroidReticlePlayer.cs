/*
 * Plays a reticle video through a Java video controller that decodes into a native surface from
 * plugin Two. That surface renders into a Unity texture created at construction. Prepare hands the
 * path and surface to Java; from then on Update forwards each frame to UpdateSurface until Release
 * swaps in a no-op again. OnPrepared fires only when Java reports the reticle_render_start state,
 * not when Prepare returns.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Solutions.MediaPlayer.Reticle
{
	public class AndroidReticlePlayer: MediaPlayerBehaviour
	{
		private AndroidJavaObject videoController;
		private SurfaceManager surfaceManager;
		private Texture2D nativeTexture;
		private IntPtr nativeTextureId;

		private bool prepared;
		/// <summary>
		/// Swapped between a no-op and UpdateSurface so that Update issues render events only while
		/// a movie is prepared.
		/// </summary>
		private UnityAction update = () => { };

		private const int DEFAULT_TEXTURE_SIZE = 200;

		public AndroidReticlePlayer(string name)
        {
			surfaceManager = new SurfaceManager(SurfaceManager.OVRSurfacePlugin.Two);
			
			var cls = new AndroidJavaClass("com.quavilor.androidvrvideo.VideoController");
			videoController = cls.CallStatic<AndroidJavaObject>("getInstance");

			videoController.Call("setReticleGameObjectName", name);

			// Order matters: InitSurface sets plugin Two's event base and creates the surface, the
			// 200x200 size is sent before the texture is built at that size, and the texture's
			// pointer is then handed back to the plugin.
			surfaceManager.InitSurface();
			surfaceManager.SetNativeParams(DEFAULT_TEXTURE_SIZE, DEFAULT_TEXTURE_SIZE);
			surfaceManager.InitCustomUnityTexture();

			nativeTexture = surfaceManager.GetUnityTexture();
			nativeTextureId = nativeTexture.GetNativeTexturePtr();
			surfaceManager.SetNativeTexturePtr(nativeTextureId);
		}

		public override void Prepare(string path, int width, int height, string subtitle, string mimeType,
			double duration, double startPosition = 0)
		{
			// Preparing again first sends stopReticleMovie for the movie already started.
			if (prepared)
            {
				Release();
            }
			prepared = true;

			OnTargetTextureChanged?.Invoke(nativeTexture, GetVideoOrientation());
			update = UpdateSurface;

			// The surface is a raw JNI reference, so the call is built by hand with an explicit
			// signature: path string, Surface and an int that is always 0.
			jvalue[] parameters = new jvalue[3];
			parameters[0] = new jvalue();
			parameters[0].l = AndroidJNI.NewStringUTF(path);
			parameters[1] = new jvalue();
			parameters[1].l = surfaceManager.GetSurface();
			parameters[2] = new jvalue();
			parameters[2].i = 0;

			IntPtr method = AndroidJNI.GetMethodID(videoController.GetRawClass(),
				"startReticleMovie", "(Ljava/lang/String;Landroid/view/Surface;I)V");
			AndroidJNI.CallVoidMethod(videoController.GetRawObject(), method, parameters);
		}

        private void UpdateSurface()
		{
			var nativeTextureId = surfaceManager.GetNativeTexturePtr();
			// Rebinds the Unity texture only when the plugin reports a new native pointer, then
			// issues the per-frame Update event.
			if (nativeTextureId != this.nativeTextureId)
			{
				this.nativeTextureId = nativeTextureId;
				surfaceManager.UpdateExternalTexture(nativeTextureId);
			}
			surfaceManager.UpdateCurrentSurface();
		}
		
		public override void Release()
		{
			if (prepared)
			{
				prepared = false;
				update = () => { };
				videoController.Call("stopReticleMovie");
			}
		}

		public override void SeekTo(double time, int type = 0)
		{
			// Seconds are truncated to whole milliseconds: 1.2345 becomes 1234.
			int millisecond = (int)(time * 1000);
			videoController.Call("setReticleCurrentPosition", millisecond);
		}

		public override void Update()
		{
			update();
		}

		private int GetVideoHeight()
		{
			return videoController.Call<int>("getVideoHeight");
		}

		private int GetVideoWidth()
		{
			return videoController.Call<int>("getVideoWidth");
		}

		private int GetVideoOrientation()
		{
			return videoController.Call<int>("getVideoOrientation");
		}

		public override void OnPlayerStateChanged_VideoService(string state)
		{
			switch (state)
			{
				case "reticle_render_start":
				{
					if (OnPrepared != null)
					{
						OnPrepared();
					}
					break;
				}
			}
		}

		private void OnDestroy()
		{
			surfaceManager.ShutdownSurface();
		}

	}
}
