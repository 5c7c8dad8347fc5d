// Stand-in for the TextureScale script (the public-domain Unify-wiki helper, global namespace):
// rescales a readable Texture2D in place with nearest-neighbour sampling (single-threaded here).
using UnityEngine;

public static class TextureScale
{
    /// <summary>Rescales the texture to newWidth x newHeight, each new pixel taking the nearest old one.</summary>
    public static void Point(Texture2D tex, int newWidth, int newHeight)
    {
        if (tex == null || newWidth <= 0 || newHeight <= 0) return;
        int width = tex.width;
        int height = tex.height;
        Color[] texColors = tex.GetPixels();
        Color[] newColors = new Color[newWidth * newHeight];

        float ratioX = (float)width / newWidth;
        float ratioY = (float)height / newHeight;
        for (int y = 0; y < newHeight; y++)
        {
            int thisY = Mathf.Min((int)(ratioY * y), height - 1) * width;
            int yw = y * newWidth;
            for (int x = 0; x < newWidth; x++)
            {
                newColors[yw + x] = texColors[thisY + Mathf.Min((int)(ratioX * x), width - 1)];
            }
        }

        if (!tex.Resize(newWidth, newHeight)) return;
        tex.SetPixels(newColors);
        tex.Apply();
    }
}
