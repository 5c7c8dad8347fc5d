/*
 * Plays a story on Android: a native video controller runs background music and short clips that
 * are drawn into a surface-backed Unity texture, while the base SlideshowPlayer keeps the playback
 * clock. Prepare starts that clock, gives the native side this object's name for callbacks, starts
 * a random music track, builds the surface and starts a random clip set. Native state strings
 * arrive in OnPlayerStateChanged_VideoService. At render start the texture is published and the
 * per-frame update is switched on, which syncs the texture and cycles effect clips. Pause, Resume
 * and Release follow the base clock and stop or restart the native music and movie.
 */
using System;
using Solutions.MediaPlayer;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class AndroidStoryPlayer : SlideshowPlayer
{
	#region fields

	private readonly AndroidJavaObject storyController;

	/// <summary>
	/// Fixed surface size used by SetupVideo; the width and height given to Prepare go only to the
	/// base player.
	/// </summary>
	private int width = 1920;
	private int height = 1080;
	private int currentSound;

	/// <summary>
	/// Clip set picked in StartVideo: entry 0 plays first, and entries 1 and 2 are the effects
	/// PlayRandomFx chooses from.
	/// </summary>
	private string[] videoTag;
	private string[] serene = new string[] { "serene_01", "serene_02", "serene_03" };
	private string[] cartoon = new string[] { "cartoon_01", "cartoon_02", "cartoon_03" };
	private string[] travel = new string[] { "travel_01", "travel_02", "travel_05" };
	private string gameObjectName;
	private Texture2D nativeTexture;
	private IntPtr nativeTextureId = IntPtr.Zero;

	private float startTime;
	private SurfaceManager surfaceManager;

	private bool bgmPaused;

	/// <summary>
	/// Per-frame hook called from Update; it does nothing until render start or Resume, and Pause
	/// and Release set it back to nothing.
	/// </summary>
	private UnityAction update = () => { };

	#endregion fields


	public AndroidStoryPlayer(string gameObjectName)
	{
		this.gameObjectName = gameObjectName;

		surfaceManager = new SurfaceManager(SurfaceManager.OVRSurfacePlugin.One);
		storyController = new AndroidJavaClass("com.quavilor.androidvrvideo.VideoController").CallStatic<AndroidJavaObject>("getInstance");
	}

	private IntPtr GetRawObject()
	{
		return storyController.GetRawObject();
	}

	private IntPtr GetRawClass()
	{
		return storyController.GetRawClass();
	}

	public override void Prepare(string path, int width, int height, string subtitle, string mimeType, double duration, double startPosition)
	{
		base.Prepare(path, width, height, subtitle, mimeType, duration, startPosition);

		storyController.Call("setGameObjectName", gameObjectName);

		// Integer Random.Range leaves out the upper bound, so the track is 0 to 4; it is stored so
		// Resume restarts the same track.
		currentSound = Random.Range(0, 5);
		StartSound(currentSound);

		SetupVideo();
	}

	/// <summary>
	/// The texture pointer must reach the manager before StartVideo hands the surface to the native
	/// player.
	/// </summary>
	private void SetupVideo()
	{
		surfaceManager.InitSurface();
		surfaceManager.SetNativeParams(width, height);
		surfaceManager.InitCustomUnityTexture();

		nativeTexture = surfaceManager.GetUnityTexture();
		nativeTextureId = nativeTexture.GetNativeTexturePtr();
		surfaceManager.SetNativeTexturePtr(nativeTextureId);

		StartVideo();
	}

	private void StartVideo()
	{
		startTime = Time.time;

		switch (Random.Range(0, 3))
		{
			case 0:
				videoTag = serene;
				break;
			case 1:
				videoTag = cartoon;
				break;
			case 2:
				videoTag = travel;
				break;
		}

		StartMovieFromResource(videoTag[0]);
	}

	/// <summary>
	/// Uses raw JNI so the Surface pointer can be passed as an object argument; the method ID is
	/// looked up on every call.
	/// </summary>
	private void StartMovieFromResource(string res)
	{
		jvalue[] args = new jvalue[2];
		args[0] = new jvalue();
		// The Java string is a local reference created per call and deleted after it.
		args[0].l = AndroidJNI.NewStringUTF(res);
		args[1] = new jvalue();
		args[1].l = surfaceManager.GetSurface();
		IntPtr method_startMovieFromResources = AndroidJNI.GetMethodID(GetRawClass(), "startMovieFromResources",
			"(Ljava/lang/String;Landroid/view/Surface;)V");
		AndroidJNI.CallVoidMethod(GetRawObject(), method_startMovieFromResources, args);
		AndroidJNI.DeleteLocalRef(args[0].l);
	}

	private void PlayRandomFx()
	{
		// Once more than 6 seconds have passed since the last clip started, plays entry 1 or 2,
		// since Range(1, 3) yields only 1 or 2.
		if (Time.time - startTime > 6)
		{
			startTime = Time.time;
			StartMovieFromResource(videoTag[Random.Range(1, 3)]);
		}

		// A bgm_pause callback is answered on the next frame by resuming both the music and the
		// movie.
		if (bgmPaused)
		{
			storyController.Call("resumeBGM");
			storyController.Call("resumeMovie");
			bgmPaused = false;
		}
	}

	private void StartSound(int index)
	{
		jvalue[] args = new jvalue[1];
		args[0] = new jvalue();
		args[0].l = AndroidJNI.NewStringUTF(index.ToString());
		IntPtr method_startBGM = AndroidJNI.GetMethodID(GetRawClass(), "startBGM", "(Ljava/lang/String;)V");
		AndroidJNI.CallVoidMethod(GetRawObject(), method_startBGM, args);
		AndroidJNI.DeleteLocalRef(args[0].l);
	}

	public override void Pause()
	{
		base.Pause();
		storyController.Call("stopBGM");
		storyController.Call("pauseMovie");
		StopTextureUpdate();
	}

	public override void Resume()
	{
		base.Resume();
		StartSound(currentSound);
		storyController.Call("resumeMovie");
		StartTextureUpdate();
	}

	public override void Release()
	{
		base.Release();
		storyController.Call("stopMovie");
		storyController.Call("stopBGM");
		StopTextureUpdate();
		surfaceManager.ShutdownSurface();
		nativeTextureId = IntPtr.Zero;
	}

	/// <summary>
	/// Re-points the external texture only when the plugin's pointer differs from the cached one,
	/// then refreshes the surface every frame.
	/// </summary>
	private void UpdateExternalTexture()
	{
		IntPtr currentPluginTextureId = surfaceManager.GetNativeTexturePtr();
		if (currentPluginTextureId != nativeTextureId)
		{
			nativeTextureId = currentPluginTextureId;
			surfaceManager.UpdateExternalTexture(currentPluginTextureId);
		}

		surfaceManager.UpdateCurrentSurface();
	}

	private void UpdateStory()
	{
		UpdateExternalTexture();
		PlayRandomFx();
	}

	private void StartTextureUpdate()
	{
		update = UpdateStory;
	}

	private void StopTextureUpdate()
	{
		update = () => { };
	}

	public override void Update()
	{
		base.Update();

		update();
	}

	public override void OnPlayerStateChanged_VideoService(string state)
	{
		switch (state)
		{
			case "normal_prepared":
			case "normal_start":
			case "normal_release":
			case "normal_stop":
			case "normal_completion":
			case "normal_seek_complete":
				break;
			case "normal_pause":
				OnPause?.Invoke();
				break;
			// Updates start only if the base player is still playing, so a pause before the first
			// frame renders keeps them off.
			case "normal_render_start":
				OnTargetTextureChanged(nativeTexture, 0);
				if (isPlaying)
				{
					StartTextureUpdate();
				}
				break;
			case "bgm_pause":
				bgmPaused = true;
				break;
		}
	}
}
