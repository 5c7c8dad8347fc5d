// Stands in for vrgallery.texture.load.CloudLoader: pictures of cloud media, fetched by URL in the
// background and reported on a later frame (see TextureLoader):
//   load(providerId, index, cloudId, "WxH", url, filterId)     (URL already carrying its size suffix)
//   load(providerId, index, url, width, height, filterId)
// A URL that is a local path or file:// is read directly. Host/test setting: TimeoutSeconds (30).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using AndroidDevice.Internal;

namespace com.quavilor.vrgallery.texture.load
{
    public class CloudLoader : TextureLoader
    {
        public static double TimeoutSeconds = 30;
        private static HttpClient _http;

        public static CloudLoader create() { return new CloudLoader(); }

        public void load(string providerId, int index, string cloudId, string size, string url, int filterId)
        {
            Start(providerId, index, url, filterId);
        }

        public void load(string providerId, int index, string url, int width, int height, int filterId)
        {
            Start(providerId, index, url, filterId);
        }

        private void Start(string providerId, int index, string url, int filterId)
        {
            if (!IsRemote(url))
            {
                Report(providerId, index, url, ReadLocal(url), filterId, true);
                return;
            }
            Task.Run(async () =>
            {
                var info = await Fetch(url);
                DeviceLoop.Post(() => Report(providerId, index, url, info, filterId, true));
            });
        }

        /// <summary>Downloads the picture (or a video's header boxes) and reads it; null on any failure.</summary>
        internal static async Task<MediaInfo> Fetch(string url)
        {
            try
            {
                if (_http == null) _http = new HttpClient { Timeout = TimeSpan.FromSeconds(TimeoutSeconds) };
                using (var response = await _http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!response.IsSuccessStatusCode) return null;
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        var type = response.Content.Headers.ContentType != null ? response.Content.Headers.ContentType.MediaType : "";
                        if (type.StartsWith("video/")) return MediaInfo.ReadMp4Stream(stream);
                        var ms = new MemoryStream();
                        await stream.CopyToAsync(ms);
                        return MediaInfo.Read(ms.ToArray());
                    }
                }
            }
            catch (Exception e)
            {
                DeviceLoop.Log("CloudLoader: " + url + ": " + e.Message);
                return null;
            }
        }
    }
}
