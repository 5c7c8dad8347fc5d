/*
 * A playback behaviour with no media of its own: it moves a time counter forward by the frame
 * delta between Prepare or Resume and Pause or Release, and reports time, duration and seek state.
 */
using Solutions.MediaPlayer;
using UnityEngine;
using UnityEngine.Events;

public class SlideshowPlayer : MediaPlayerBehaviour
{
	#region fields

	private double progress;
	private bool isSeek;
	private double totalTime;
	protected bool isPlaying;
	private bool looping;
	private UnityAction update = () => { };

	#endregion

	public SlideshowPlayer()
	{
	}

	/// <summary>
	/// If progress is 9.99 of 10 and the delta is 0.02, the end is reached. Without looping,
	/// OnCompleted is called and progress stays put. With looping, progress goes back to 0 and the
	/// 0.01 left over is dropped.
	/// </summary>
	private void UpdateProgress()
	{
		if (progress + Time.deltaTime >= totalTime)
		{
			if (looping == false)
			{
				OnCompleted();
			}
			else
			{
				progress = 0;
			}
		}
		else
		{
			progress += Time.deltaTime;
		}

		// A seek is treated as finished on the first tick after SeekTo.
		if (isSeek)
		{
			SeekCompleted();
		}
	}

	public override void Prepare(string path, int width, int height, string subtitle, string mimeType, double duration,
		double startPosition)
	{
		isPlaying = true;
		progress = startPosition;
		totalTime = duration;

		StartProgressUpdate();
	}

	public override bool IsPlaying()
	{
		return isPlaying;
	}

	public override double GetCurrentTime()
	{
		return progress;
	}

	public override double GetTotalTime()
	{
		return totalTime;
	}

	public override void Release()
	{
		isPlaying = false;
		StopProgressUpdate();
	}

	public override void Pause()
	{
		isPlaying = false;
		StopProgressUpdate();
	}

	public override void Resume()
	{
		isPlaying = true;
		StartProgressUpdate();
	}

	public override void SetLooping(bool loop)
	{
		looping = loop;
	}

	/// <summary>
	/// Progress is set without clamping, and IsSeek stays true until the next progress tick, which
	/// only runs while playing.
	/// </summary>
	public override void SeekTo(double time, int type = 0)
	{
		progress = time;
		isSeek = true;
	}

	public override bool IsSeek()
	{
		return isSeek;
	}

	private void SeekCompleted()
	{
		isSeek = false;
	}

	private void StartProgressUpdate()
	{
		update = UpdateProgress;
	}

	private void StopProgressUpdate()
	{
		update = () => { };
	}

	public override void Update()
	{
		update();
	}
}
