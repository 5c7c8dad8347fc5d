/*
 * Stores and reads a filter id for each file id through a Java filter manager, which the
 * constructor gets once from a Java factory class. Each override is a single Java call, so this
 * class works only where Android Java interop is available.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace Grid.Controllers.Android
{
    public class AndroidFilterController : FilterController
    {
        private readonly AndroidJavaObject _filterController;

        public AndroidFilterController()
        {
            var imageFilterManagerFactory = new AndroidJavaClass("com.quavilor.androidvrframework.imagefilter.manager.ImageFilterManagerFactory");
            _filterController = imageFilterManagerFactory.CallStatic<AndroidJavaObject>("getImageFilterManager");
        }

        public override void SetFilterInMedia(string fileId, int filterId)
        {
            _filterController.Call("put", fileId, filterId);
        }

        public override int GetFilterIdIn(string fileId)
        {
            return _filterController.Call<int>("get", fileId);
        }
    }
}
