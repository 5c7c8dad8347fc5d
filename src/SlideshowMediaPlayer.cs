/*
 * A media player built on AndroidStoryPlayer that can drop to a plain SlideshowPlayer when effects
 * are off.
 */
using Solutions.MediaPlayer;
using UnityEngine;

public class SlideshowMediaPlayer : MediaPlayer
{
	private MediaPlayerBehaviour storyPlayerBehaviour;

	protected override MediaPlayerBehaviour Initialize()
	{
		storyPlayerBehaviour = new AndroidStoryPlayer(gameObject.name);
		return storyPlayerBehaviour;
	}

	/// <summary>
	/// Turning effects off creates a new SlideshowPlayer each time. Turning them on brings back the
	/// stored story player.
	/// </summary>
	public void SetEffectsActive(bool active)
	{
		if (active)
		{
			behaviour = storyPlayerBehaviour;
		}
		else
		{
			behaviour = new SlideshowPlayer();
		}
	}
}
