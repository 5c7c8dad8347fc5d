/*
 * Answers media queries on Android by forwarding them to one Java MediaController instance,
 * fetched once in the constructor through its static getInstance. Deep-link values and setup mode
 * come back as plain ints and bools. Album and file requests come back as Java objects, which are
 * then wrapped as File or Content. CreateApplicationServices builds a persistent
 * "ApplicationServices" GameObject with the OTG service and a volume key listener. It also
 * registers that object with a Java mount receiver.
 */
using Solutions.Platforms;
using UnityEngine;
using VRGallery;
using File = Solutions.ContentManaging.Models.File;

public class AndroidMediaController : IMediaController {
    private readonly AndroidJavaObject _javaObject;

    public AndroidMediaController() {
        // The using disposes only the class handle; the instance returned by getInstance stays in
        // _javaObject for the controller's lifetime.
        using (var pluginClass = new AndroidJavaClass("com.quavilor.vrgallery.mediaprovider.MediaController")) {
            _javaObject = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
        }
    }

    public int GetDeepLinkFileType() {
        return _javaObject.Call<int>("getDeepLinkMode");
    }

    public int getSetupMode() {
        return _javaObject.Call<int>("getSetupMode");
    }

    public File RequestAlbumFromPath() {
        var res = _javaObject.Call<AndroidJavaObject>("requestAlbumFromPath");
        // The Java result is handed whole to the File constructor, which reads whatever fields it
        // needs from it.
        return new File(res);
    }

    public void CreateApplicationServices() {
        var applicationServices = new GameObject("ApplicationServices");
        applicationServices.AddComponent<OTGService>(); //OTG
        using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity")) {
                using (var applicationContext = currentActivity.Call<AndroidJavaObject>("getApplicationContext")) {
                    using (var otgMountClass =
                           new AndroidJavaClass("com.quavilor.androidvrframework.utils.OtgMountReceiver")) {
                        using (var otgMountInstance = otgMountClass.CallStatic<AndroidJavaObject>("getInstance")) {
                            // The receiver is given the GameObject's name and the method name
                            // "OnOtgMountChange" so the native side can address mount callbacks to
                            // OTGService. Renaming either breaks that link.
                            otgMountInstance.Call("initialize", applicationContext, applicationServices.name,
                                "OnOtgMountChange");
                            var androidVolumeKeyListener =
                                applicationServices.AddComponent<AndroidVolumeKeyListener>();
                            androidVolumeKeyListener.SetActivity(currentActivity);
                        }
                    }
                }
            }
        }

        // Keeps the services object across scene loads, so the name registered with the Java
        // receiver keeps resolving.
        Object.DontDestroyOnLoad(applicationServices);
    }

    public Solutions.ContentManaging.Models.Content RequestFileFromPath() {
        AndroidJavaObject res = _javaObject.Call<AndroidJavaObject>("requestFileFromPath");
        // GalleryContentFactory decides which Content type to build from the returned Java object.
        return GalleryContentFactory.CreateContent(res);
    }

    public int GetDeepLinkSeek() {
        return _javaObject.Call<int>("getDeepLinkSeek");
    }

    public bool GetDeepLinkNeedPlay() {
        return _javaObject.Call<bool>("getDeepLinkNeedPlay");
    }
}
