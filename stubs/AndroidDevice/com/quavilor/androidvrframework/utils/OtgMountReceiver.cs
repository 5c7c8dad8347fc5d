// Stands in for androidvrframework.utils.OtgMountReceiver (getInstance()): the broadcast receiver
// for USB (OTG) storage. initialize(context, gameObject, method) registers where mount changes go;
// from then on each change is sent there with the stick's root folder (mounted) or "" (removed). A
// stick already in when the app starts is reported at once, as the sticky broadcast would be.
// Host/test input (static): Mount(folder) plugs in a stick whose contents are that folder,
// Unmount() pulls it; MountedRoot is the current root (null when none).
using AndroidDevice.Internal;
using com.unity3d.player;

namespace com.quavilor.androidvrframework.utils
{
    public class OtgMountReceiver
    {
        private static readonly OtgMountReceiver Instance = new OtgMountReceiver();
        private static string _root;

        public static OtgMountReceiver getInstance() { return Instance; }

        public static string MountedRoot { get { return _root; } }

        private string _gameObject;
        private string _method;

        public void initialize(android.content.Context context, string gameObject, string method)
        {
            _gameObject = gameObject;
            _method = method;
            if (_root != null) Notify();
        }

        public static void Mount(string folder)
        {
            _root = System.IO.Path.GetFullPath(folder);
            Instance.Notify();
            MediaStore.NotifyChange();
        }

        public static void Unmount()
        {
            _root = null;
            Instance.Notify();
            MediaStore.NotifyChange();
        }

        private void Notify()
        {
            if (_gameObject != null && _method != null) UnityPlayer.UnitySendMessage(_gameObject, _method, _root ?? string.Empty);
        }
    }
}
