// Stands in for vrgallery.texture.load.LocalLoader: thumbnails and viewer pictures of files on the
// device (shared storage, USB stick, DLNA folders), loaded with
//   load(providerId, index, data, thumbData, width, height, filterId, orientation, useAtlas, mimeType, id)
// The thumbnail file (thumbData) is read when there is one, else the file itself; an http(s) data
// is fetched like CloudLoader does. The result goes back as described in TextureLoader.
using System.Threading.Tasks;

namespace com.quavilor.vrgallery.texture.load
{
    public class LocalLoader : TextureLoader
    {
        public static LocalLoader create() { return new LocalLoader(); }

        public void load(string providerId, int index, string data, string thumbData, int width, int height,
            int filterId, int orientation, bool useAtlas, string mimeType, string id)
        {
            string source = !string.IsNullOrEmpty(thumbData) && System.IO.File.Exists(thumbData) ? thumbData : data;
            if (IsRemote(source))
            {
                Task.Run(async () =>
                {
                    var info = await CloudLoader.Fetch(source);
                    AndroidDevice.Internal.DeviceLoop.Post(() => Report(providerId, index, data, info, filterId, !useAtlas));
                });
                return;
            }
            Report(providerId, index, data, ReadLocal(source), filterId, !useAtlas);
        }
    }
}
