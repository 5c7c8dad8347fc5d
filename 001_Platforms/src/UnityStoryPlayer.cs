using UnityEngine;

public class UnityStoryPlayer : SlideshowPlayer
{
	public override void Prepare(string path, int width, int height, string subtitle, string mimeType, double duration,
		double startPosition)
	{
		base.Prepare(path, width, height, subtitle, mimeType, duration, startPosition);

		// The black texture is shared; resizing it here affects every user of
		// Texture2D.blackTexture.
		Texture2D texture = Texture2D.blackTexture;
		texture.Resize(1600, 900);
		OnTargetTextureChanged(texture, 0);
	}
}
