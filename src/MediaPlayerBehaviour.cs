/*
 * Defines the common player contract. Implementations raise the public callback fields, and the
 * virtual methods default to doing nothing or reporting zero or false, so a subclass overrides
 * only what its backend supports. Callers drive playback through Prepare, Pause, Resume, SeekTo
 * and Release, and call Update each frame. Platform messages are forwarded through the methods
 * ending in _VideoService. Results come back through the callbacks, which stay null until a
 * listener assigns them.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class MediaPlayerBehaviour
{
    [HideInInspector]
    public UnityAction OnPause;

    [HideInInspector]
    public UnityAction OnPrepared;

    [HideInInspector]
    public UnityAction OnCompleted;

    [HideInInspector]
    public UnityAction OnRelease;

    [HideInInspector]
    public UnityAction OnResume;

    [HideInInspector]
    public UnityAction OnSeekCompleted;

    [HideInInspector]
    public UnityAction OnFatalError;

    [HideInInspector]
    public UnityAction<string> OnError;

    [HideInInspector]
    public UnityAction<double, double, bool> OnUpdateTimeline;

    [HideInInspector]
    public UnityAction<double, double> OnBufferUpdate;

    /// <summary>
    /// Raised with the texture the player now renders into and an integer; the implementations here
    /// pass 0 or the video orientation queried from Java.
    /// </summary>
    [HideInInspector]
    public UnityAction<Texture, int> OnTargetTextureChanged;

    [HideInInspector]
    public UnityAction<Texture> OnTextureUpdate;

    [HideInInspector]
    public UnityAction OnUpdateSensor;

    public UnityAction OnAudioChange;

    /// <summary>
    /// Defaults to 4096; the base class only stores it and returns it through MaxTextureDimension.
    /// </summary>
    private int _maxTextureDimension = 4096;

    protected MediaPlayerBehaviour()
    {
    }

    public int MaxTextureDimension
    {
        get => _maxTextureDimension;
        set => _maxTextureDimension = value;
    }

    public virtual bool IsLooping()
    {
        return false;
    }

    public virtual void SetLooping(bool loop)
    {
    }

    public virtual bool IsPlaying()
    {
        return false;
    }

    public virtual double GetCurrentTime()
    {
        return 0;
    }

    public virtual double GetBufferTime()
    {
        return 0;
    }

    public virtual double GetTotalTime()
    {
        return 0;
    }

    public virtual bool IsSeek()
    {
        return false;
    }

    public virtual void Prepare(string path, int width, int height, string subtitle, string mimeType, double duration,
        double startPosition)
    {
    }

    public virtual void Pause()
    {
    }

    public virtual void Resume()
    {
    }

    public virtual void Release()
    {
    }

    public virtual void SetSeekSpeed(int speed)
    {
    }

    public virtual void SeekTo(double time, int type = 0)
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMediaPlayerError_VideoService(string msg)
    {
    }

    public virtual void OnPlayerStateChanged_VideoService(string state)
    {
    }

    public virtual void On3dAudioEnableChanged_VideoService(string state)
    {
    }

    public virtual void UpdateSensor(int x, int y, int z)
    {
    }

    public virtual void SetVolume(float volume)
    { 
    }
}
