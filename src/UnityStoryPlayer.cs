using UnityEngine;

public class UnityStoryPlayer : SlideshowPlayer
{
	private Texture2D texture;

	public override void Prepare(string path, int width, int height, string subtitle, string mimeType, double duration,
		double startPosition)
	{
		base.Prepare(path, width, height, subtitle, mimeType, duration, startPosition);

		// The player's own texture, made once: the engine's shared Texture2D.blackTexture is left
		// as it is.
		if (texture == null) texture = new Texture2D(1600, 900);
		OnTargetTextureChanged(texture, 0);
	}
}
