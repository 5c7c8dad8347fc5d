/*
 * Contract each platform implements so PlatformService can forward localized strings, storage and
 * debug queries, volume and its key state, cloud sign-in data, quitting, and DLNA and reticle
 * features without knowing the device.
 */
namespace Solutions.Platforms
{
    public interface IPlatform
    {
        string VrSdk { get; }
        string VrHmd { get; }
        string GetString(string resourceKey);
        string GetString(string resourceKey, int quantity);

        bool IsOutOfStorage { get; }

        bool IsDebugMode { get; }
        int FavoritesBucketId { get; }

        float Volume { get; set; }
        System.Action OnVolumeChange { get; set; }
        void SetVolumeUiActive(bool active);
        bool VolumePlusButton { get; }
        bool VolumeMinusButton { get; }

        bool HasCloudData { get; set; }
        string CloudData { get; set; }

        void Quit();
        void GooglePhotosAuth(string googleClientId);

        void DisconnectDlnaService();
        bool HasReticleSupport();
    }
}
