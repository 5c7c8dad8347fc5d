/*
 * Cloud variant of the texture loader that binds to the native CloudLoader class and replaces the
 * sizing logic of Load. It records the unclamped size and caps the requested size at 4000 on the
 * longer side. Depending on the urlParams flag given at construction, it then either builds a
 * sized request string from the file's data or passes the data and the size separately.
 */
using System.Collections.Generic;
using System.Text;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

namespace Platforms.Android
{
    public class CloudTextureLoader : AndroidTextureLoader
    {
        private bool _urlParams;

        public CloudTextureLoader(bool urlParams)
        {
            _urlParams = urlParams;
            _dictionary = new Dictionary<int, Vector2Int>();
        }

        protected override string getClassName()
        {
            return "com.quavilor.vrgallery.texture.load.CloudLoader";
        }

        /// <summary>
        /// Reused across Load calls to build the request string; it is emptied before each use.
        /// </summary>
        private readonly StringBuilder _stringBuilder = new StringBuilder();

        /// <summary>
        /// Unlike the base, outside atlas mode the file's own dimensions are used as they are. The
        /// size stored for GetTexture is the one before clamping, so a 6000x3000 file is recorded
        /// as 6000x3000 but requested as 4000x2000.
        /// </summary>
        public override void Load(string providerId, TexturedFile file, Vector2Int textureSize)
        {
            if (!_useAtlas)
            {
                textureSize = new Vector2Int(file.Width, file.Height);
            }

            _dictionary[file.Index] = textureSize;
            textureSize = CalculateLimitedTextureSize(textureSize.x, textureSize.y);

            var fileData = file.Data;
            var size = textureSize.x + "x" + textureSize.y;

            // With urlParams the data gets the suffix "=w{width}-h{height}-c", and the call also
            // carries a "WxH" size string and the cloud id of a Media item, or "0" for any other
            // file.
            if (_urlParams)
            {
                _stringBuilder.Remove(0, _stringBuilder.Length);
                _stringBuilder.Append(file.Data);
                _stringBuilder.Append("=w");
                _stringBuilder.Append(textureSize.x);
                _stringBuilder.Append("-h");
                _stringBuilder.Append(textureSize.y);
                _stringBuilder.Append("-c");
                fileData = _stringBuilder.ToString();
                var media = file as Media;
                string mediaCloudId = "0";
                if (media != null)
                {
                    mediaCloudId = media.CloudId;
                }

                _javaObject.Call("load", providerId, file.Index, mediaCloudId, size, fileData, file.FilterId);
            }
            else
            {
                _javaObject.Call("load", providerId, file.Index, fileData, textureSize.x, textureSize.y,
                    file.FilterId);
            }
        }


        /// <summary>
        /// Only shrinks: a longer side of 4000 or less passes through unchanged, and larger images
        /// scale so the longer side is 4000, truncated to whole pixels.
        /// </summary>
        private static Vector2Int CalculateLimitedTextureSize(int width, int height)
        {
            float maxSide = Mathf.Max(width, height);

            float coef = 1;
            if (maxSide > 4000)
            {
                coef = 4000 / maxSide;
            }

            return new Vector2Int((int) (width * coef), (int) (height * coef));
        }
    }
}
