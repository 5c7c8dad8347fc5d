// Stands in for android.content.Context: the application context the plug-ins are handed
// (UnityPlayerActivity.getApplicationContext(), passed to OtgMountReceiver.initialize and
// GSIMUtils.insertLog). It only carries the package name.
namespace android.content
{
    public class Context
    {
        public virtual string getPackageName()
        {
            return com.unity3d.player.UnityPlayerActivity.PackageName;
        }

        public virtual Context getApplicationContext()
        {
            return this;
        }
    }
}
