/*
 * Wraps one of two native media-surface plugins that provide an Android surface for decoders and a
 * native texture for Unity. The enum chosen at construction routes every private wrapper to the
 * matching DllImport set. Render-thread work goes through GL.IssuePluginEvent, with ids offset by
 * eventBase. A typical caller runs InitSurface, sets the size with SetNativeParams, creates a
 * Unity texture and passes its pointer through SetNativeTexturePtr. It then calls
 * UpdateCurrentSurface each frame and ShutdownSurface at the end, with the size, the Unity texture
 * and the last native pointer kept in shared fields.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class SurfaceManager
{
    private Texture2D unityTexture;
	private OVRSurfacePlugin surfacePlugin;

	/// <summary>
	/// The default surface size is 1920x1080 until SetSurfaceSize or SetNativeParams changes it;
	/// texture creation reads these fields.
	/// </summary>
	private int surfaceWidth = 1920;
	private int surfaceHeight = 1080;
	IntPtr nativeTexturePtr = IntPtr.Zero;

	/// <summary>
	/// Added to each event type to form the id sent to the plugin; stays 0 for plugin One unless
	/// eventBase is set.
	/// </summary>
	private int _eventBase = 0;

	public enum OVRSurfacePlugin
	{
		One, Two
	};

	public SurfaceManager(OVRSurfacePlugin surfacePlugin)
	{
		this.surfacePlugin = surfacePlugin;
	}

	#region surface 1

	static class SurfacePluginOne
	{
		[DllImport("OculusMediaSurface")]
		public static extern void OVR_Media_Surface_Init();
		[DllImport("OculusMediaSurface")]
		public static extern void OVR_Media_Surface_SetTextureId(IntPtr surfaceTexId);
		[DllImport("OculusMediaSurface")]
		public static extern void OVR_Media_Surface_SetTextureParms(int width, int height);
		[DllImport("OculusMediaSurface")]
		public static extern IntPtr OVR_Media_Surface_GetObject();
		[DllImport("OculusMediaSurface")]
		public static extern void OVR_Media_Surface_SetEventBase(int eventBase);
		[DllImport("OculusMediaSurface")]
		public static extern IntPtr OVR_Media_Surface_GetNativeTexture();
		[DllImport("OculusMediaSurface")]
		public static extern void OVR_ShutdownMediaSurface();
	}

	static class SurfacePluginTwo
	{
		[DllImport("OculusMediaSurface2")]
		public static extern void OVR_Media_Surface_Init();
		[DllImport("OculusMediaSurface2")]
		public static extern void OVR_Media_Surface_SetTextureId(IntPtr surfaceTexId);
		[DllImport("OculusMediaSurface2")]
		public static extern void OVR_Media_Surface_SetTextureParms(int width, int height);
		[DllImport("OculusMediaSurface2")]
		public static extern IntPtr OVR_Media_Surface_GetObject();
		[DllImport("OculusMediaSurface2")]
		public static extern void OVR_Media_Surface_SetEventBase(int eventBase);
		[DllImport("OculusMediaSurface2")]
		public static extern IntPtr OVR_Media_Surface_GetNativeTexture();
		[DllImport("OculusMediaSurface2")]
		public static extern void OVR_ShutdownMediaSurface();
	}

	private void OVR_Media_Surface_Init()
    {
		switch (surfacePlugin)
        {
			case OVRSurfacePlugin.One: SurfacePluginOne.OVR_Media_Surface_Init(); break;
			case OVRSurfacePlugin.Two:
                {
					SurfacePluginTwo.OVR_Media_Surface_Init();
					// Goes through the property, so the plugin also receives the base; Initialize,
					// Shutdown and Update then send 10000, 10001 and 10002.
					eventBase = 10000;
					break;
				}
        }
    }

	private void OVR_Media_Surface_SetTextureId(IntPtr surfaceTexId)
	{
		switch (surfacePlugin)
		{
			case OVRSurfacePlugin.One: SurfacePluginOne.OVR_Media_Surface_SetTextureId(surfaceTexId); break;
			case OVRSurfacePlugin.Two: SurfacePluginTwo.OVR_Media_Surface_SetTextureId(surfaceTexId); break;
		}
	}

	private void OVR_Media_Surface_SetTextureParms(int width, int height)
	{
		switch (surfacePlugin)
		{
			case OVRSurfacePlugin.One: SurfacePluginOne.OVR_Media_Surface_SetTextureParms(width, height); break;
			case OVRSurfacePlugin.Two: SurfacePluginTwo.OVR_Media_Surface_SetTextureParms(width, height); break;
		}
	}

	private IntPtr OVR_Media_Surface_GetObject()
	{
		switch (surfacePlugin)
		{
			case OVRSurfacePlugin.One: return SurfacePluginOne.OVR_Media_Surface_GetObject();
			case OVRSurfacePlugin.Two: return SurfacePluginTwo.OVR_Media_Surface_GetObject();
		}
		// Reached only for an enum value outside One and Two, which falls back to plugin One.
		return SurfacePluginOne.OVR_Media_Surface_GetObject();
	}

	private void OVR_Media_Surface_SetEventBase(int eventBase)
	{
		switch (surfacePlugin)
		{
			case OVRSurfacePlugin.One: SurfacePluginOne.OVR_Media_Surface_SetEventBase(eventBase); break;
			case OVRSurfacePlugin.Two: SurfacePluginTwo.OVR_Media_Surface_SetEventBase(eventBase); break;
		}
	}

	private IntPtr OVR_Media_Surface_GetNativeTexture()
	{
		switch (surfacePlugin)
		{
			case OVRSurfacePlugin.One: return SurfacePluginOne.OVR_Media_Surface_GetNativeTexture();
			case OVRSurfacePlugin.Two: return SurfacePluginTwo.OVR_Media_Surface_GetNativeTexture();
		}
		return SurfacePluginOne.OVR_Media_Surface_GetNativeTexture();
	}

	private void OVR_ShutdownMediaSurface()
    {
		switch (surfacePlugin)
		{
			case OVRSurfacePlugin.One: SurfacePluginOne.OVR_ShutdownMediaSurface(); break;
			case OVRSurfacePlugin.Two: SurfacePluginTwo.OVR_ShutdownMediaSurface(); break;
		}
	}

	public int eventBase
	{
		get { return _eventBase; }
		// The setter forwards the new base to the active plugin as well as storing it.
		set 
		{ 
			_eventBase = value;
			OVR_Media_Surface_SetEventBase(_eventBase);
		}
	}

    #endregion

    private enum MediaSurfaceEventType 
	{
		Initialize,
		Shutdown,
		Update,
		Max_EventType
	};

	private void IssuePluginEvent(MediaSurfaceEventType eventType)
	{
		// For plugin One the ids are 0, 1 and 2; Max_EventType is never issued by this class.
		int id= (int)eventType + eventBase;
		GL.IssuePluginEvent(id);
	}
 
	public void InitSurface()
	{
		// Native init runs before the Initialize event so plugin Two's event base is already set
		// when the id is computed; the plugin's native texture pointer is cached afterwards.
		OVR_Media_Surface_Init();
		IssuePluginEvent(MediaSurfaceEventType.Initialize);
		nativeTexturePtr = GetNativeTexturePtr();

	}

	public void InitSurfaceEvent()
	{
		IssuePluginEvent(MediaSurfaceEventType.Initialize);
	}

	public void ShutdownSurface()
	{
		OVR_ShutdownMediaSurface();
		IssuePluginEvent(MediaSurfaceEventType.Shutdown);
	}

	/**
	 * This method will destroy the current texture
	 */
	public void DestroyTexture()
	{
		if (unityTexture != null) 
		{
			MonoBehaviour.Destroy(unityTexture);
			unityTexture = null;
		}		
	}

	/**
	* This method will return the surface wrapper object associated with the media stream.
	*/
	public IntPtr GetSurface()
	{
		return OVR_Media_Surface_GetObject();
	}

	/**
	 * Call this method to get the instance to the Unity texture bound to the media stream.
	 */
	public Texture2D GetUnityTexture()
	{
		return unityTexture;
	}

	public void UpdateCurrentSurface()
	{
		IssuePluginEvent (MediaSurfaceEventType.Update);
	}

	public void InitUnityTexture()
	{
		// The private overload destroys the old texture but leaves the field for the assignment
		// below to replace.
		DestroyTexture(unityTexture);
		unityTexture = new Texture2D(surfaceWidth, surfaceHeight);
	}

	public void InitUnityTextureAsExternal()
	{
		if (unityTexture != null)
		{
			DestroyTexture(unityTexture);
		}
		// Wraps whichever pointer InitSurface or SetNativeTexturePtr cached last, at the current
		// surface size.
		unityTexture = Texture2D.CreateExternalTexture(surfaceWidth, surfaceHeight, TextureFormat.RGBA32, true, false, nativeTexturePtr);
	}

	private void DestroyTexture(Texture2D texture)
	{
		// Uses Unity's object truthiness, so a null or already destroyed texture is skipped.
		if (texture)
		{
			MonoBehaviour.Destroy(texture);
		}
	}

	public void InitCustomUnityTexture()
	{
		DestroyTexture(unityTexture);
		unityTexture = new Texture2D(surfaceWidth, surfaceHeight, TextureFormat.RGBA32, false, false);
		unityTexture.filterMode = FilterMode.Trilinear;
		unityTexture.mipMapBias = -0.5f;
		unityTexture.anisoLevel = 9;
	}

	public void SetSurfaceSize(int width, int height)
	{
		// Any non-positive side resets both to 1280x720: a request of 0 by 500 becomes 1280 by
		// 720.
		if (width <= 0 || height <= 0)
		{
			width = 1280;
			height = 720;
		}

		float inRatio = (float)width / ((float)height);
		surfaceWidth = width;
		surfaceHeight = height;
	}

	/** Call this method to set the width and height of the surface to bind the media stream to.
	 * The method can only be called after a call to InitSurface. */
	public void SetNativeParams(int width, int height)
	{
		SetSurfaceSize(width, height);
		SetNativeParams();
	}
		
	/**
	 * This method sets the texture parameters of the media stream. 
	 */
	public void SetNativeParams()
	{
		OVR_Media_Surface_SetTextureParms(surfaceWidth, surfaceHeight);
	}

	public void SetNativeTexturePtr()
	{
		// Hands the current Unity texture's native pointer to the plugin; one of the Init methods
		// must have created that texture.
		SetNativeTexturePtr(unityTexture.GetNativeTexturePtr());
	}

	public void SetNativeTexturePtr(IntPtr ptr)
	{
		nativeTexturePtr = ptr;
		OVR_Media_Surface_SetTextureId(nativeTexturePtr);
	}

	public void SetNativeTextureParams(IntPtr ptr, int width, int height)
	{
		// Caches the pointer without sending it to the plugin, then resizes and sends the new
		// texture parameters.
		nativeTexturePtr = ptr;
		SetNativeParams(width, height);
	}

	public void UpdateExternalTexture(IntPtr nativeTexturePtr)
    {
		// Rebinds the existing external wrapper to a new native texture; the cached
		// nativeTexturePtr field is left unchanged.
		unityTexture.UpdateExternalTexture(nativeTexturePtr);
	}

	public IntPtr GetNativeTexturePtr()
    {
		// Queries the plugin on every call rather than returning the cached field.
		return OVR_Media_Surface_GetNativeTexture();
	}
}
