/*
 * Defines the analytics events the gallery can report, each identified by a four-letter Code.
 * There are three kinds. IEvent types carry no data. IExtraEvent types carry a string in Extra.
 * IValueEvent types carry a float in Value. Most types expose static instances rather than
 * building new objects. Fixed sets of values map to pre-built instances, and free-form values are
 * written into one shared instance that is then returned. Numeric measurements are grouped into
 * labelled ranges before they are sent.
 */
using System;
using Solutions.ContentManaging.Models;
using Solutions.SAnalytics;
using Solutions.InputManager;
using UnityEngine;
using VRGallery;

namespace GalleryEvents
{
    /// <summary>
    /// Reorientation event. The private constructor limits it to the two trigger gestures defined
    /// below.
    /// </summary>
    public sealed class Reorient : IExtraEvent
    {
        private Reorient(string action)
        {
            Extra = action;
        }

        public readonly static Reorient ClickAndHold = new Reorient("Touchpad Tap");
        public readonly static Reorient DoubleBack = new Reorient("Double Press HW key");

        /// <summary>
        /// Both instances share this code and differ only in Extra.
        /// </summary>
        public override string Code { get { return "REOR"; } }
    }

    /// <summary>
    /// Zoom event with the gesture name in Extra. Its instances can only be created inside this
    /// class.
    /// </summary>
    public sealed class Zoom : IExtraEvent
    {
        private Zoom(string action)
        {
            Extra = action;
        }

        private static readonly Zoom Swipe = new Zoom("Swipe");
        private static readonly Zoom DoubleTap = new Zoom("Double Tap");
        private static readonly Zoom Pan = new Zoom("Pan");

        public override string Code { get { return "ZMIO"; } }
    }

    /// <summary>
    /// Long-press event on video, recording whether it fast-forwarded or rewound.
    /// </summary>
    public sealed class VideoLongPress : IExtraEvent
    {
        private VideoLongPress(string action)
        {
            Extra = action;
        }


        public static readonly VideoLongPress FastForward = new VideoLongPress("Fast Forward");
        public static readonly VideoLongPress Rewind = new VideoLongPress("Rewind");

        public override string Code { get { return "FFRW"; } }
    }

    /// <summary>
    /// Subtitle toggle event; Extra holds "On" or "Off".
    /// </summary>
    public sealed class VideoSubtitle : IExtraEvent
    {
        private VideoSubtitle(string state)
        {
            Extra = state;
        }

        public static readonly VideoSubtitle On = new VideoSubtitle("On");
        public static readonly VideoSubtitle Off = new VideoSubtitle("Off");

        public override string Code { get { return "SUBT"; } }
    }

    public sealed class VideoSubtitleLanguage : IExtraEvent
    {
        private VideoSubtitleLanguage(string languageName)
        {
            Extra = languageName;
        }

        /// <summary>
        /// No new object is made per call. The single shared instance gets its Extra overwritten
        /// and is returned, so an earlier returned reference now shows this language too.
        /// </summary>
        public static VideoSubtitleLanguage ByLanguageName(string languageName)
		{
			CachedLanguage.Extra = languageName;
			return CachedLanguage;
        }

		/// <summary>
		/// Holds the placeholder "cached" until the first ByLanguageName call.
		/// </summary>
		private readonly static VideoSubtitleLanguage CachedLanguage = new VideoSubtitleLanguage("cached");

		public override string Code { get { return "LANG"; } }
    }

    /// <summary>
    /// Total video play time, grouped into labelled ranges.
    /// </summary>
    public sealed class VideoTotalPlayedTime : IExtraEvent
    {
        public VideoTotalPlayedTime(string time)
        {
            Extra = time;
        }

        /// <summary>
        /// Upper bounds are inclusive. For example, 60 gives "Under 1min", 300 gives "1min to
        /// 5min", and 301 gives "5min to 10min". Zero and negative values fall into the first
        /// range, and anything above 10800 gives "Over 3hour".
        /// </summary>
        public static VideoTotalPlayedTime FromSeconds(int seconds)
        {
            if (seconds <= 60)
            {
                return LessThan1Minute;
            }

            if (seconds > 60 && seconds <= 300)
            {
                return From1To5Minutes;
            }

            if (seconds > 300 && seconds <= 600)
            {
                return From5To10Minutes;
            }

            if (seconds > 600 && seconds <= 1800)
            {
                return From10To30Minutes;
            }

            if (seconds > 1800 && seconds <= 3600)
            {
                return From30MinTo1Hour;
            }

            if (seconds > 3600 && seconds <= 7200)
            {
                return From1To2Hours;
            }

            if (seconds > 7200 && seconds <= 10800)
            {
                return From2To3Hours;
            }

            return Over3Hours;

        }

        private static readonly VideoTotalPlayedTime LessThan1Minute = new VideoTotalPlayedTime("Under 1min");
        private static readonly VideoTotalPlayedTime From1To5Minutes = new VideoTotalPlayedTime("1min to 5min");
        private static readonly VideoTotalPlayedTime From5To10Minutes = new VideoTotalPlayedTime("5min to 10min");
        private static readonly VideoTotalPlayedTime From10To30Minutes = new VideoTotalPlayedTime("10min to 30min");
        private static readonly VideoTotalPlayedTime From30MinTo1Hour = new VideoTotalPlayedTime("30min to 1hour");
        private static readonly VideoTotalPlayedTime From1To2Hours = new VideoTotalPlayedTime("1hour to 2hour");
        private static readonly VideoTotalPlayedTime From2To3Hours = new VideoTotalPlayedTime("2hour to 3hour");
        private static readonly VideoTotalPlayedTime Over3Hours = new VideoTotalPlayedTime("Over 3hour");

        public override string Code { get { return "TVPT"; } }

    }

    /// <summary>
    /// Data-free event. CachedEvent is one shared instance that can be sent repeatedly.
    /// </summary>
    public sealed class VideoListUsage : IEvent
    {
        public VideoListUsage()
        { }

        public readonly static VideoListUsage CachedEvent = new VideoListUsage();

        public override string Code { get { return "VILI"; } }
    }

    /// <summary>
    /// Seek event, recording whether the jump came from a swipe or from dragging the progress bar.
    /// </summary>
    public sealed class VideoSeek : IExtraEvent
    {
        private VideoSeek(string action)
        {
            Extra = action;
        }

        public readonly static VideoSeek Swipe = new VideoSeek("Swipe");
        public readonly static VideoSeek ProgressBarDrag = new VideoSeek("ProgressBar Drag");

        public override string Code { get { return "PBJM"; } }
    }

    public sealed class VideoViewMode : IExtraEvent
    {
        private VideoViewMode(string viewMode)
        {
            Extra = viewMode;
        }

        /// <summary>
        /// Maps a view mode to its label. Modes with no case here, such as Panorama and
        /// SurroundShot, return null, so callers must handle a null event.
        /// </summary>
        public static VideoViewMode ByViewMode(ViewMode viewMode)
        {
            switch (viewMode)
            {
                case ViewMode.Normal2D:
                    return Normal2D;
                case ViewMode.Normal360:
                    return Normal360;
                case ViewMode.Normal180:
                    return Normal180;
                case ViewMode.SideBySide3D:
                    return SideBySide3D;
                case ViewMode.SideBySide360:
                    return SideBySide360;
                case ViewMode.SideBySide180:
                    return SideBySide180;
                case ViewMode.TopBottom3D:
                    return TopBottom3D;
                case ViewMode.TopBottom360:
                    return TopBottom360;
                case ViewMode.TopBottom180:
                    return TopBottom180;
            }

            return null;
        }

        /// <summary>
        /// Labels used in analytics. For example, SideBySide3D reports "3D SBS".
        /// </summary>
        private static readonly VideoViewMode Normal2D = new VideoViewMode("2D");
        private static readonly VideoViewMode Normal360 = new VideoViewMode("360");
        private static readonly VideoViewMode Normal180 = new VideoViewMode("180");
        private static readonly VideoViewMode SideBySide3D = new VideoViewMode("3D SBS");
        private static readonly VideoViewMode TopBottom3D = new VideoViewMode("3D TB");
        private static readonly VideoViewMode SideBySide360 = new VideoViewMode("360 3D SBS");
        private static readonly VideoViewMode TopBottom360 = new VideoViewMode("360 3D TB");
        private static readonly VideoViewMode SideBySide180 = new VideoViewMode("180 3D SBS");
        private static readonly VideoViewMode TopBottom180 = new VideoViewMode("180 3D TB");

        public override string Code { get { return "VIVM"; } }
    }

    public sealed class ImageViewMode : IExtraEvent
    {
        private ImageViewMode(string viewMode)
        {
            Extra = viewMode;
        }

        /// <summary>
        /// Like VideoViewMode.ByViewMode, but also covers Panorama and SurroundShot. Any value not
        /// listed returns null.
        /// </summary>
        public static ImageViewMode ByViewMode(ViewMode viewMode)
        {
            switch (viewMode)
            {
                case ViewMode.Normal2D:
                    return Normal2D;
                case ViewMode.Normal360:
                    return Normal360;
                case ViewMode.Normal180:
                    return Normal180;
                case ViewMode.SideBySide3D:
                    return SideBySide3D;
                case ViewMode.SideBySide360:
                    return SideBySide360;
                case ViewMode.SideBySide180:
                    return SideBySide180;
                case ViewMode.TopBottom3D:
                    return TopBottom3D;
                case ViewMode.TopBottom360:
                    return TopBottom360;
                case ViewMode.Panorama:
                    return Panorama;
                case ViewMode.TopBottom180:
                    return TopBottom180;
                case ViewMode.SurroundShot:
                    return SurroundShot;
            }

            return null;
        }

        private static readonly ImageViewMode Normal2D = new ImageViewMode("2D");
        private static readonly ImageViewMode Panorama = new ImageViewMode("Panorama");
        private static readonly ImageViewMode Normal360 = new ImageViewMode("360");
        private static readonly ImageViewMode Normal180 = new ImageViewMode("180");
        private static readonly ImageViewMode SideBySide3D = new ImageViewMode("3D SBS");
        private static readonly ImageViewMode TopBottom3D = new ImageViewMode("3D TB");
        private static readonly ImageViewMode SideBySide360 = new ImageViewMode("360 3D SBS");
        private static readonly ImageViewMode TopBottom360 = new ImageViewMode("360 3D TB");
        private static readonly ImageViewMode SideBySide180 = new ImageViewMode("180 3D SBS");
        private static readonly ImageViewMode TopBottom180 = new ImageViewMode("180 3D TB");
        private static readonly ImageViewMode SurroundShot = new ImageViewMode("SurroundShot");

        public override string Code { get { return "IMVM"; } }
    }


    /// <summary>
    /// Recommended-category event. The category name goes in Extra.
    /// </summary>
    public sealed class RecommendedCategory : IExtraEvent
    {
        private RecommendedCategory(string category)
        {
            Extra = category;
        }

        /// <summary>
        /// Overwrites Extra on the one shared instance and returns it, so every caller gets the
        /// same object.
        /// </summary>
        public static RecommendedCategory ByCategoryName(string categoryName)
        {
            CachedCategory.Extra = categoryName;
            return CachedCategory;
        }

        private static readonly RecommendedCategory CachedCategory = new RecommendedCategory("cached");

        public override string Code { get { return "CONT"; } }
    }


    /// <summary>
    /// Data-free usage event, sent as its shared CachedEvent.
    /// </summary>
    public sealed class SlideshowUsage : IEvent
    {
        public SlideshowUsage()
        { }

        public readonly static SlideshowUsage CachedEvent = new SlideshowUsage();

        public override string Code { get { return "SLID"; } }
    }


    /// <summary>
    /// Data-free event for help-menu use; there is one shared instance.
    /// </summary>
    public sealed class HelpMenuUsage : IEvent
    {
        public HelpMenuUsage()
        { }

        public readonly static HelpMenuUsage CachedEvent = new HelpMenuUsage();

        public override string Code { get { return "HELP"; } }
    }

    /// <summary>
    /// Data-free event for auto-scroll in the main grid.
    /// </summary>
    public sealed class MainGridAutoScrollUsage : IEvent
    {
        public MainGridAutoScrollUsage()
        { }

        public readonly static MainGridAutoScrollUsage CachedEvent = new MainGridAutoScrollUsage();

        public override string Code { get { return "GRAS"; } }
    }
    /// <summary>
    /// Data-free event for auto-scroll in the left menu.
    /// </summary>
    public sealed class LeftMenuAutoScrollUsage : IEvent
    {
        public LeftMenuAutoScrollUsage()
        { }

        public readonly static LeftMenuAutoScrollUsage CachedEvent = new LeftMenuAutoScrollUsage();

        public override string Code { get { return "LMAS"; } }
    }
    /// <summary>
    /// Carries a float in Value rather than a string in Extra.
    /// </summary>
    public sealed class ScrollInfoUsage : IValueEvent
    {
        public ScrollInfoUsage()
        { }

	    /// <summary>
	    /// Writes time into the shared instance's Value and returns that instance. A second call
	    /// changes the value seen through the first reference.
	    /// </summary>
	    public static ScrollInfoUsage ShownTime(float time)
	    {
            CachedEvent.Value = time;
	        return CachedEvent;
        }

        private static readonly ScrollInfoUsage CachedEvent = new ScrollInfoUsage();

        public override string Code { get { return "SCIN"; } }
    }

    /// <summary>
    /// Tab-selection event under code "TOME".
    /// </summary>
    public sealed class SelectedTab : IExtraEvent
    {
        private SelectedTab(string tabName)
        {
            Extra = tabName;
        }

        /// <summary>
        /// The Storage tab reports the label "External". Any tab not listed returns null.
        /// </summary>
        public static SelectedTab ByTab(VRGallery.Tab tab)
        {
            switch (tab)
            {
                case VRGallery.Tab.Recommended:
                    return Recommended;
                case VRGallery.Tab.Pictures:
                    return Pictures;
                case VRGallery.Tab.Album:
                    return Albums;
                case VRGallery.Tab.Stories:
                    return Stories;
                case VRGallery.Tab.Storage:
                    return External;
                case VRGallery.Tab.MediaServer:
                    return MediaServer;
                case VRGallery.Tab.USB:
                    return USB;
            }

            return null;
        }

        private static readonly SelectedTab Recommended = new SelectedTab("Recommended");
        private static readonly SelectedTab Pictures = new SelectedTab("Pictures");
        private static readonly SelectedTab Albums = new SelectedTab("Albums");
        private static readonly SelectedTab Stories = new SelectedTab("Stories");
        private static readonly SelectedTab External = new SelectedTab("External");
        private static readonly SelectedTab MediaServer = new SelectedTab("Media Server");
        private static readonly SelectedTab USB = new SelectedTab("USB");

        public override string Code { get { return "TOME"; } }
    }

    /// <summary>
    /// Same ranges and labels as VideoTotalPlayedTime, but reported under code "SGRT".
    /// </summary>
    public sealed class RunningTime : IExtraEvent
    {
        public RunningTime(string time)
        {
            Extra = time;
        }

        /// <summary>
        /// For example, 3600 gives "30min to 1hour", 3601 gives "1hour to 2hour", and 10800 gives
        /// "2hour to 3hour".
        /// </summary>
        public static RunningTime FromSeconds(int seconds)
        {
            if (seconds <= 60)
            {
                return LessThan1Minute;
            }

            if (seconds > 60 && seconds <= 300)
            {
                return From1To5Minutes;
            }

            if (seconds > 300 && seconds <= 600)
            {
                return From5To10Minutes;
            }

            if (seconds > 600 && seconds <= 1800)
            {
                return From10To30Minutes;
            }

            if (seconds > 1800 && seconds <= 3600)
            {
                return From30MinTo1Hour;
            }

            if (seconds > 3600 && seconds <= 7200)
            {
                return From1To2Hours;
            }

            if (seconds > 7200 && seconds <= 10800)
            {
                return From2To3Hours;
            }

            return Over3Hours;

        }

        private static readonly RunningTime LessThan1Minute = new RunningTime("Under 1min");
        private static readonly RunningTime From1To5Minutes = new RunningTime("1min to 5min");
        private static readonly RunningTime From5To10Minutes = new RunningTime("5min to 10min");
        private static readonly RunningTime From10To30Minutes = new RunningTime("10min to 30min");
        private static readonly RunningTime From30MinTo1Hour = new RunningTime("30min to 1hour");
        private static readonly RunningTime From1To2Hours = new RunningTime("1hour to 2hour");
        private static readonly RunningTime From2To3Hours = new RunningTime("2hour to 3hour");
        private static readonly RunningTime Over3Hours = new RunningTime("Over 3hour");

        public override string Code { get { return "SGRT"; } }

    }

    /// <summary>
    /// Data-free out-of-storage event, sent as its shared instance.
    /// </summary>
    public sealed class OutOfStorage : IEvent
    {
        public OutOfStorage()
        { }

        public readonly static OutOfStorage CachedEvent = new OutOfStorage();

        public override string Code { get { return "OOST"; } }
    }

    /// <summary>
    /// Content count grouped into ranges. Each label shows the range's inclusive upper bound.
    /// </summary>
    public sealed class TotalContentSize : IExtraEvent
    {
        public TotalContentSize(string time)
        {
            Extra = time;
        }

        public override string Code { get { return "TCSZ"; } }

        /// <summary>
        /// For example, 1000 gives "~1000", 1001 gives "~5000", 50000 gives "~50000", and 50001
        /// gives "Over 50K". Zero and negative amounts give "~1000".
        /// </summary>
        public static TotalContentSize ByAmount(int amount)
        {
            if (amount <= 1000)
            {
                return UpTo1000;
            }

            if (amount > 1000 && amount <= 5000)
            {
                return Between1000And5000;
            }

            if (amount > 5000 && amount <= 10000)
            {
                return Between5000And10000;
            }

            if (amount > 10000 && amount <= 20000)
            {
                return Between10000And20000;
            }

            if (amount > 20000 && amount <= 30000)
            {
                return Between20000And30000;
            }

            if (amount > 30000 && amount <= 40000)
            {
                return Between30000And40000;
            }

            if (amount > 40000 && amount <= 50000)
            {
                return Between40000And50000;
            }

            return Over50000;
        }

        private static readonly TotalContentSize UpTo1000 = new TotalContentSize("~1000");
        private static readonly TotalContentSize Between1000And5000 = new TotalContentSize("~5000");
        private static readonly TotalContentSize Between5000And10000 = new TotalContentSize("~10000");
        private static readonly TotalContentSize Between10000And20000 = new TotalContentSize("~20000");
        private static readonly TotalContentSize Between20000And30000 = new TotalContentSize("~30000");
        private static readonly TotalContentSize Between30000And40000 = new TotalContentSize("~40000");
        private static readonly TotalContentSize Between40000And50000 = new TotalContentSize("~50000");
        private static readonly TotalContentSize Over50000 = new TotalContentSize("Over 50K");
    }

    /// <summary>
    /// The public constructor leaves Extra unset. Values arrive only through ByFilterName.
    /// </summary>
    public sealed class SelectedFilter : IExtraEvent
    {
        public SelectedFilter()
        { }

        /// <summary>
        /// Writes filterName into the shared instance and returns it. Every call returns the same
        /// object.
        /// </summary>
        public static SelectedFilter ByFilterName(string filterName)
        {
            CachedFilter.Extra = filterName;
            return CachedFilter;
        }

        private readonly static SelectedFilter CachedFilter = new SelectedFilter();

        public override string Code { get { return "EFCH"; } }
    }


    public sealed class AbandonmentMoment : IExtraEvent
    {
        public AbandonmentMoment()
        { }

        /// <summary>
        /// Stores the ToString() text of state in the shared instance's Extra.
        /// </summary>
        public static AbandonmentMoment ByState(State state)
        {
            CachedEvent.Extra = state.ToString();
            return CachedEvent;
        }

        private readonly static AbandonmentMoment CachedEvent = new AbandonmentMoment();

        public override string Code { get { return "ABMT"; } }
    }

    /// <summary>
    /// Data-free event for the handheld menu opening.
    /// </summary>
    public sealed class HandheldMenuOpen : IEvent
    {
        public HandheldMenuOpen()
        { }

        public readonly static HandheldMenuOpen CachedEvent = new HandheldMenuOpen();

        public override string Code { get { return "HHOP"; } }
    }

    public sealed class HandheldMenuOpenTime : IValueEvent
    {
        public HandheldMenuOpenTime()
        { }

        /// <summary>
        /// Writes seconds into the shared instance's Value. Unlike the time-range events above, the
        /// raw value is sent without grouping.
        /// </summary>
        public static HandheldMenuOpenTime FromSeconds(float seconds)
        {
            CachedEvent.Value = seconds;
            return CachedEvent;
        }

        private readonly static HandheldMenuOpenTime CachedEvent = new HandheldMenuOpenTime();

        public override string Code { get { return "HHOT"; } }
    }

    public sealed class HandheldSelectedMenu : IExtraEvent
    {
        public HandheldSelectedMenu()
        { }

        /// <summary>
        /// Records menu.ToString() as Extra on the shared instance.
        /// </summary>
        public static HandheldSelectedMenu ByMenu(HandheldMenuView.ButtonAction menu)
        {
            CachedEvent.Extra = menu.ToString();
            return CachedEvent;
        }

        private readonly static HandheldSelectedMenu CachedEvent = new HandheldSelectedMenu();

        public override string Code { get { return "HHSM"; } }
    }

    /// <summary>
    /// Data-free event for the sort-by menu opening.
    /// </summary>
    public sealed class SortByOpen : IEvent
    {
        public SortByOpen()
        { }

        public readonly static SortByOpen CachedEvent = new SortByOpen();

        public override string Code { get { return "SBOC"; } }
    }

    public sealed class SortByUsedType : IExtraEvent
    {
        public SortByUsedType()
        { }

        /// <summary>
        /// Stores the ToString() text of the chosen sort type in the shared instance.
        /// </summary>
        public static SortByUsedType BySortByType(SortBy sortByType)
        {
            CachedEvent.Extra = sortByType.ToString();
            return CachedEvent;
        }

        private readonly static SortByUsedType CachedEvent = new SortByUsedType();

        public override string Code { get { return "SBUT"; } }
    }

    /// <summary>
    /// Data-free event for an aspect-ratio change.
    /// </summary>
    public sealed class AspectRatioChanged : IEvent
    {
        public AspectRatioChanged()
        { }

        public readonly static AspectRatioChanged CachedEvent = new AspectRatioChanged();

        public override string Code { get { return "ARCH"; } }
    }

}
