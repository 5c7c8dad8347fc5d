// Stands in for the item objects of the media provider's lists (the Java model classes behind
// "Content", "Image", "Video", "Folder", "ClusterInfo", …). The C# side turns each into a model by
// getClassz() (GalleryContentFactory) and then reads values through the getters below by name
// (Content.GetAndroidMethod), so every item answers every getter; the ones that do not apply to its
// kind return Java's defaults (0, false, null).
using AndroidDevice.Internal;

namespace com.quavilor.vrgallery.mediaprovider.model
{
    public class MediaItem
    {
        public string Classz;
        public long Id;
        public int Index;
        public string DisplayName;
        public int BucketId;
        public string CloudId;
        public string DataPath;
        public string ContentId;
        public string MimeType;
        public long DateTaken;
        public int Width;
        public int Height;
        public int Orientation;
        public int FilterId = -1;          // -1: ask the ImageFilterManager by id
        public bool Is360;
        public string ThumbData;
        public int Duration;
        public int ItemCount;
        public string Location;
        public string DateTakenInString;
        public string ScrollAreaTitle;
        public string StartDate;
        public double NormalizationSize;
        public string StartTime;
        public string EndTime;
        public int GroupId;
        public string Tag;
        public string PrevCategory;
        public int CroppedAreaLeftPixels, CroppedAreaTopPixels, CroppedAreaImageWidthPixels, CroppedAreaImageHeightPixels;
        public int FullPanoWidthPixels, FullPanoHeightPixels;

        public MediaItem(string classz)
        {
            Classz = classz;
        }

        /// <summary>The item for one media file, with what MediaStore knows of it.</summary>
        public static MediaItem FromRecord(MediaRecord r)
        {
            var item = new MediaItem(r.Classz)
            {
                Id = r.Id,
                DisplayName = r.Name,
                BucketId = r.BucketId,
                DataPath = r.Path,
                MimeType = r.MimeType,
                DateTaken = r.DateTakenMs,
                Width = r.Width,
                Height = r.Height,
                Orientation = r.Info.Orientation,
                Is360 = r.Is360,
                Duration = r.IsVideo ? r.DurationMs : 0,
                Location = r.Location,
                DateTakenInString = MediaStore.FormatDay(r.DateTakenMs)
            };
            if (r.Info.HasGPano)
            {
                item.FullPanoWidthPixels = r.Info.FullPanoWidthPixels;
                item.FullPanoHeightPixels = r.Info.FullPanoHeightPixels;
                item.CroppedAreaImageWidthPixels = r.Info.CroppedAreaImageWidthPixels;
                item.CroppedAreaImageHeightPixels = r.Info.CroppedAreaImageHeightPixels;
                item.CroppedAreaLeftPixels = r.Info.CroppedAreaLeftPixels;
                item.CroppedAreaTopPixels = r.Info.CroppedAreaTopPixels;
            }
            return item;
        }

        public MediaItem Copy()
        {
            return (MediaItem)MemberwiseClone();
        }

        public string getClassz() { return Classz; }
        public long getId() { return Id; }
        public int getIndex() { return Index; }
        public string getDisplayName() { return DisplayName; }
        public int getBucketId() { return BucketId; }
        public string getCloudId() { return CloudId; }
        public string getDataPath() { return DataPath; }
        public string getContentId() { return ContentId; }
        public string getMimeType() { return MimeType; }
        public long getDateTaken() { return DateTaken; }
        public int getWidth() { return Width; }
        public int getHeight() { return Height; }
        public int getOrientation() { return Orientation; }

        /// <summary>The filter the user applied to this media (kept by the ImageFilterManager under its id).</summary>
        public int getFilterId()
        {
            if (FilterId >= 0) return FilterId;
            return com.quavilor.androidvrframework.imagefilter.manager.ImageFilterManager.Shared.get(
                string.IsNullOrEmpty(CloudId) ? Id.ToString() : CloudId);
        }

        public bool is360() { return Is360; }
        public string getThumbData() { return ThumbData; }
        public int getDuration() { return Duration; }
        public int getItemCount() { return ItemCount; }
        public string getLocation() { return Location; }
        public string getDateTakenInString() { return DateTakenInString; }
        public string getScrollAreaTitle() { return ScrollAreaTitle; }
        public string getStartDate() { return StartDate; }
        public double getNormalizationSize() { return NormalizationSize; }
        public string getStartTime() { return StartTime; }
        public string getEndTime() { return EndTime; }
        public int getGroupId() { return GroupId; }
        public string getTag() { return Tag; }
        public string getPrevCategory() { return PrevCategory; }
        public int getCroppedAreaLeftPixels() { return CroppedAreaLeftPixels; }
        public int getCroppedAreaTopPixels() { return CroppedAreaTopPixels; }
        public int getCroppedAreaImageWidthPixels() { return CroppedAreaImageWidthPixels; }
        public int getCroppedAreaImageHeightPixels() { return CroppedAreaImageHeightPixels; }
        public int getFullPanoWidthPixels() { return FullPanoWidthPixels; }
        public int getFullPanoHeightPixels() { return FullPanoHeightPixels; }

        public override string ToString()
        {
            return Classz + "[" + Index + "] " + DisplayName + " (" + DataPath + ")";
        }
    }
}
