/*
 * Defines the value sets shared by the gallery, image viewer and camera code as plain enums. Some
 * members carry explicit integers that casts between int and enum rely on; the rest number
 * implicitly from zero in declaration order.
 */
using System;

namespace VRGallery
{
    #region GALLERY_SCENE

    public enum Tab { NotSelected, Recommended, Pictures, Album, Stories, Storage, MediaServer, Cloud, USB };
    /// <summary>
    /// Explicit values with none at zero, so default(Alignment) is 0 and matches no member.
    /// </summary>
    public enum Alignment { Top = 135, Bottom = -175, Center = -25 };
    public enum SortBy { Name = 0, Type, Time, Size };
    public enum PlayIcon { PlayNormal, Play360 };

    public enum PageSize
    {
        /// <summary>
        /// Main and ThreeByFour both equal 12, so ToString on 12 may return either name.
        /// </summary>
        LeftMenu = 7, Main = 12, External = 8, Event = 4, SelectedImage = 1, VideoList = 4,
 ThreeByFour = 12, SubtitleList = 4, LanguageList = 6, Viewer = 1
    };

    public enum PoolSize
    {
        /// <summary>
        /// Most values triple the same-named PageSize value, such as Main 12 to 36; SelectedImage
        /// stays 1.
        /// </summary>
        LeftMenu = 21, Story = 12, Main = 36, External = 24, SelectedImage = 1, VideoList = 12, SubtitleList = 12, LanguageList = 18, Viewer = 3
    };
    public enum CanvasSize { Landscape, Expanded, Portrait }
    public enum ChangeImageInterval { Slideshow = 3, Stories = 3 }

    public enum MetadataFormat { DateWithLocation, TitleWithDate, None }

    #endregion

    #region IMAGE_VIEWER

    /// <summary>
    /// Numbered by position, 0 to 11, so inserting or moving a member shifts every later value.
    /// </summary>
    public enum ViewMode
    {
        Normal2D,
        Normal360,
        Normal180,
        SideBySide3D,
        SideBySide360,
        SideBySide180,
        TopBottom3D,
        TopBottom360,
        Panorama,
        TopBottom180,
        SurroundShot,
        None
    };
    public enum ViewerDepth { Image2D = 0, Image360and180 = -1000 }
    public enum StorageTabSideOptions { Usb, Dlna }
    public enum Order { Ascending, Descending }
    public enum Thumbs { Front, Back, Left, Right }
    public enum ReorientState { CheckStart, Disabled, Reorienting }
    public enum ReorientCheckMode { Normal, Panoramic, NoReorient }

    #endregion

    #region CAMERA_MODE

    public enum ItemsPerGrid { Big = 6, Medium = 12, Small = 24 }
    public enum ShotModes { Normal, Panorama, VirtualShot, Surround, VirtualTour, Gear360, AnimatedGif };
    public enum AngleViewerType { Outside, Inside }

    #endregion


    /// <summary>
    /// Starts at 1, so default(AppMode) is 0, which names no member.
    /// </summary>
    public enum AppMode { GlobalMode = 1, ChinaMode = 2, LOSMode = 3 }
    public enum AspectRatio { None = 0, X1 = 1, X2 = 2 }
    public enum FileType
    {
        Unknown,
        Video,
        Image,
        Folder,
        MediaServerRoot,
        MediaServer,
        MediaServerItem,
        Event,
        SubCategory,
        Back,
        ClusterInfo,
        Subtitle,
        Language,
        VideoList,
        MediaFilter,
        Empty
    }
}
