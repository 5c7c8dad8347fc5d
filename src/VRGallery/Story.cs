/*
 * Textured-file model for the "Story" tag with start and end time strings and a display date built
 * from them.
 */
using UnityEngine;

namespace VRGallery {
    public class Story : Solutions.ContentManaging.Models.TexturedFile {
        public Story() {}
        public Story(AndroidJavaObject ajo) : base(ajo) {}

        public string StartTime {
            get => GetAndroidMethod<string>("getStartTime");
            set => SetAndroidMethod<string>("getStartTime", ref value);
        }

        public string EndTime {
            get => GetAndroidMethod<string>("getEndTime");
            set => SetAndroidMethod<string>("getEndTime", ref value);
        }

        /// <summary>
        /// Returns an empty string when there is no start, the start alone when the end is missing
        /// or equal to it, and otherwise a range: "10:00" and "11:00" give "10:00 - 11:00". Each
        /// use of StartTime or EndTime goes through the getter again.
        /// </summary>
        public string FormatedDate {
            get {
                if(StartTime == null) return string.Empty;
                if(EndTime == null || StartTime.Equals(EndTime)) return StartTime;
                return StartTime + " - " + EndTime;
            }
        }
    }
}
