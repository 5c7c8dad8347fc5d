/*
 * Adds scroll-area support to Android providers. A callback name is stored and registered with the
 * Java object. The Java scroll array is turned into Content items by GalleryContentFactory, one
 * per element and in the same order.
 */
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public abstract class ScrollInfoProvider : AndroidBaseProvider, IAndroidScrollInfoProvider
    {
        private string _scrollInfoLoadedCallback;

        public void SetScrollCallback(string scrollCallback)
        {
            _scrollInfoLoadedCallback = scrollCallback;
            // If JavaObject is still null, this call throws.
            JavaObject.Call("setScrollCallback", _scrollInfoLoadedCallback);
        }

        private static Content[] CreateScrollInfoList(UnityEngine.AndroidJavaObject[] androidJavaObjectList)
        {
            // A null Java array gives null rather than an empty list, so callers must check for
            // it; an empty array gives an empty result.
            if (androidJavaObjectList == null)
            {
                return null;
            }

            var scrollInfoList = new Content[androidJavaObjectList.Length];
            for (var i = 0; i < scrollInfoList.Length; ++i)
            {
                scrollInfoList[i] = GalleryContentFactory.CreateContent(androidJavaObjectList[i]);
            }
            return scrollInfoList;
        }
        public Content[] GetScrollAreaList()
        {
            UnityEngine.AndroidJavaObject[] androidJavaObjectList = JavaObject.Call<UnityEngine.AndroidJavaObject[]>("getScrollArray");
            return CreateScrollInfoList(androidJavaObjectList);
        }
    }
}
