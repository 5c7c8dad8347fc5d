/*
 * Wraps an optional Android Java object and exposes its getters as properties. Each value is
 * fetched from Java once, then kept in a per-instance cache keyed by method name. Setters write
 * only to that cache, shadowing the Java call; nothing is sent back to Java.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solutions.ContentManaging.Models
{
    public class Content
    {
        private AndroidJavaObject _androidJavaObject;
        /// <summary>
        /// Shared by every property of this class and its subclasses; holds values either read from
        /// Java or assigned by setters.
        /// </summary>
        private readonly Dictionary<string, object> _cachedValues;


        /// <summary>
        /// With no Java object, getters return only values stored through setters, or defaults.
        /// </summary>
        public Content()
        {
            _androidJavaObject = null;
            _cachedValues = new Dictionary<string, object>();
        }

        public Content(AndroidJavaObject androidJavaObject)
        {
            _androidJavaObject = androidJavaObject;
            _cachedValues = new Dictionary<string, object>();
        }

        protected void SetAndroidMethod<T>(string methodName, ref T value)
        {
            _cachedValues[methodName] = value;
        }

        /// <summary>
        /// newChosenName stores the value under a different cache key; ajo reads from another Java
        /// object instead of the wrapped one.
        /// </summary>
        protected T GetAndroidMethod<T>(string methodName, AndroidJavaObject ajo = null,
            string newChosenName = null)
        {
            if (newChosenName == null)
            {
                newChosenName = methodName;
            }

            object value;
            if (_cachedValues.TryGetValue(newChosenName, out value))
            {
                // The cast throws if the key was cached under another type.
                return (T) value;
            }

            if (ajo == null)
            {
                ajo = _androidJavaObject;
            }

            // The default is not cached, so nothing is recorded for this key.
            if (ajo == null) return default(T);

            // The getter is called with no arguments, and Add cannot collide because the lookup
            // above missed.
            var newValue = ajo.Call<T>(methodName);
            _cachedValues.Add(newChosenName, newValue);
            return newValue;
        }


        public long Id
        {
            get { return GetAndroidMethod<long>("getId"); }
            set { SetAndroidMethod("getId", ref value); }
        }

        public int Index
        {
            get { return GetAndroidMethod<int>("getIndex"); }
            set { SetAndroidMethod("getIndex", ref value); }
        }


        public string DisplayName
        {
            get { return GetAndroidMethod<string>("getDisplayName"); }
            set { SetAndroidMethod("getDisplayName", ref value); }
        }


        public int BucketId
        {
            get { return GetAndroidMethod<int>("getBucketId"); }
            set { SetAndroidMethod("getBucketId", ref value); }
        }


        /// <summary>
        /// Only cached entries appear, so properties never read or set are absent.
        /// </summary>
        public string DebugFile()
        {
            var output = string.Empty;
            output += "###===================\n";
            foreach (var val in _cachedValues)
                output += "### File " + val.Key + ": " + _cachedValues[val.Key] + "\n";
            output += "###===================\n";
            return output;
        }

        /// <summary>
        /// After this, cached values stay readable, while uncached getters return defaults.
        /// </summary>
        public void Destroy()
        {
            if (_androidJavaObject == null) return;
            _androidJavaObject.Dispose();
            _androidJavaObject = null;
        }
    }
}
