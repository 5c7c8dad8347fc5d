/*
 * Content entry for the "ScrollAreaInfo" tag that gives a scroll area's title, its start date and
 * a size value.
 */
using UnityEngine;

namespace VRGallery {
    public class ScrollInfo : Solutions.ContentManaging.Models.Content {
        public ScrollInfo() {}
        public ScrollInfo(AndroidJavaObject ajo) : base(ajo) {}

        public string ScrollAreaTitle {
            get => GetAndroidMethod<string>("getScrollAreaTitle");
            set => SetAndroidMethod<string>("getScrollAreaTitle", ref value);
        }

        public string StartDate {
            get => GetAndroidMethod<string>("getStartDate");
            set => SetAndroidMethod<string>("getStartDate", ref value);
        }

        /// <summary>
        /// The C# name NormalizedSize differs from the Java-side name "getNormalizationSize"; the
        /// value comes back as a double.
        /// </summary>
        public double NormalizedSize {
            get => GetAndroidMethod<double>("getNormalizationSize");
            set => SetAndroidMethod<double>("getNormalizationSize", ref value);
        }
    }
}
