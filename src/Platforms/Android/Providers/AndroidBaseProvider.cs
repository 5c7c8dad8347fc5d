/*
 * Base for providers that wrap one native Java provider object, whose class name each subclass
 * supplies. Init creates that object through the class's static create method, starts its change
 * listening and reads its id. Subclasses call base.Init first and then send their own setup
 * through JavaObject. SetCallbackNames only stores names, which RequestAllMetadata later forwards
 * to the native side, so it must come before that call.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;

namespace Platforms.Android.Providers
{
    public abstract class AndroidBaseProvider : IAndroidProvider
    {
        /// <summary>
        /// Null until Init and again after Destroy; every native call goes through it.
        /// </summary>
        protected AndroidJavaObject JavaObject;
        private string _gameObjectName;
        private string _metadataLoadedCallback;
        private string _sizeChangedCallback;
        private string _additionalMetadataCallback;
        private string _indexFound;
        /// <summary>
        /// Id read from the native object in Init; GetProviderId returns null before that.
        /// </summary>
        protected string _id;

        protected abstract string GetClassName();

        public abstract ProviderType GetProviderType();

        protected AndroidBaseProvider()
        {
        }

        public string GetProviderId()
        {
            return _id;
        }

        public virtual void Init()
        {
            using (var javaClass = new AndroidJavaClass(GetClassName()))
            {
                JavaObject = javaClass.CallStatic<AndroidJavaObject>("create");
                JavaObject.Call("startListenProviderChanges");
                _id = JavaObject.Call<string>("getId");
            }
        }

        public void SetCallbackNames(string gameObject, string metadataLoaded, string additionalMetadata,
            string sizeChanged)
        {
            _gameObjectName = gameObject;
            _metadataLoadedCallback = metadataLoaded;
            _additionalMetadataCallback = additionalMetadata;
            _sizeChangedCallback = sizeChanged;
        }

        public void RequestAllMetadata(IProviderService providerService)
        {
            JavaObject.Call("requestAllMetadata", _gameObjectName, _metadataLoadedCallback, _additionalMetadataCallback,
                _sizeChangedCallback);
        }

        public void LoadAdditionalMetadata(int index)
        {
            JavaObject.Call("loadAdditionalMetadata", index);
        }

        public void FindIndex(File file, string indexFound)
        {
            JavaObject.Call("findIndex", indexFound, file.Data);
        }

        /// <summary>
        /// Each call creates a separate wrapper with its own cache, which the caller owns;
        /// destroying the wrapper also calls destroy on the native list.
        /// </summary>
        public IPlatformContentList GetContentList()
        {
            return new AndroidContentList(JavaObject.Call<AndroidJavaObject>("getContentList"));
        }

        public void Update()
        {
        }

        public void TrackProviderChanges()
        {
        }

        /// <summary>
        /// Stops the change listening that Init started and disposes the handle, without a native
        /// destroy call like the one AndroidContentList makes.
        /// </summary>
        public void Destroy()
        {
            if (JavaObject == null)
            {
                return;
            }

            JavaObject.Call("stopListenProviderChanges");
            JavaObject.Dispose();
            JavaObject = null;
        }
    }
}
