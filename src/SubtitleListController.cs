using System;
using System.Collections;
using System.Collections.Generic;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.SAnalytics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VRGallery;

/// <summary>
/// Drives the subtitle panel's list in three contexts. The selected track index 0 means no
/// subtitle, and languageIndexes always holds one or two entries.
/// </summary>
public class SubtitleListController : ListViewController
{
	private Context _currentContext = Context.Subtitles;

	private TexturedFile videoFile;
	private Subtitle subtitleFile;
	private List<string> languages;
	private List<int> languageIndexes;

	[SerializeField]
	private SubtitlesView _view;

	/// <summary>
	/// View instance.
	/// </summary>
	public SubtitlesView View
	{
		get { return _view; }
	}

	#region Inspector
	public override void PopulateOnInspector ()
	{
		base.PopulateOnInspector ();
		_view = GetComponentInChildren<SubtitlesView> (true);
	}
	#endregion

	#region Unity life cycle
	private void Awake ()
	{
		_view.SubtitlesButton.onClick.AddListener (() =>
		{
			SubtitlePopup.SubtitleButtonClicked = true;
		});

		_view.LanguageButton.onClick.AddListener (() =>
		{
			SubtitlePopup.LanguageButtonClicked = true;
		});

		_view.StyleButton.onClick.AddListener (() =>
		{
			SubtitlePopup.StyleButtonClicked = true;
		});

		// The out parameter writes straight into the passed static flag, so the helper sets that
		// field to true.
		_view.CloseButton.onClick.AddListener (() => SetClickTrigger (out Close.CloseButtonClicked));
	}
	#endregion
	
	#region Click Trigger
	/// <summary>
	/// Common logic for clicking buttons
	/// </summary>
	/// <param name="trigger"></param>
	private static void SetClickTrigger (out bool trigger)
	{
		trigger = true;
	}
	#endregion

	#region Register Event
	private void OnEnable ()
	{
		SetContext(Context.Subtitles);
	}
	private void OnDisable()
	{
		// Logs nothing before ChangeVideoFile has run, since subtitleFile and languages are only set
		// there. Index 0 logs Off and any other index logs On, then one event is logged per
		// selected language name.
		if (subtitleFile == null || languages == null)
		{ return; }
		SAnalytics.RegisterEvent(subtitleFile.Index != 0 ? GalleryEvents.VideoSubtitle.On : GalleryEvents.VideoSubtitle.Off);
		for (int i = 0; i < languages.Count; i++)
		{
			SAnalytics.RegisterEvent(GalleryEvents.VideoSubtitleLanguage.ByLanguageName(languages[i]));
		}
	}
	#endregion

	public void SetContext(Context context)
	{
		_currentContext = context;
		_view.SetContext (context);
	}

	private string defaultSubtitle;

	/// <summary>
	/// Resets the values when a new video has been chosen
	/// </summary>
	public void ChangeVideoFile (TexturedFile file)
	{
		// Cleared even when the same video is chosen again, so the video's own track is
		// preselected only after a real change of video.
		defaultSubtitle = null;
		if (file == videoFile)
		{ return; }

		videoFile = file;
		ResetActiveSubtitle ();
	}
	private void ResetActiveSubtitle ()
	{
		subtitleFile = new Subtitle {Index = 0};
		ResetActiveLanguages ();

		// The file name stem of the video, e.g. "clip.mp4" gives "clip". With no '.', LastIndexOf
		// returns -1 and Substring throws.
		defaultSubtitle = videoFile.Data.Substring(0, videoFile.Data.LastIndexOf('.'));
	}
	private void ResetActiveLanguages ()
	{
		languages = new List<string>();
		languageIndexes = new List<int>();
		// Starts with index 0 (closed captions), so the list is never empty. languages gets no
		// name for this entry.
		languageIndexes.Add(0);
	}

	/// <summary>
	/// Sets the Subtitle as "closed caption"
	/// </summary>
	private void SetNoSubtitle ()
	{
		subtitleFile = new Subtitle {Index = 0};
	}
	
	#region Public methods
	public void SelectButton(int index)
	{
		var button = ScrollController.GetGalleryButton(index) as SubtitleButton;
		button.SetSelected(true);
	}

	public void DeselectButton(int index)
	{
		var button = ScrollController.GetGalleryButton(index) as SubtitleButton;
		button.SetSelected(false);
	}
	public void ToggleButton(int index, bool selected)
	{
		var button = ScrollController.GetGalleryButton(index) as SubtitleButton;
		button.SetToggled(selected);
	}

	/// <summary>
	/// Returns an empty string on success, otherwise an I18N key for the error. Removal is refused
	/// at one entry and adding at two. Both lists change together.
	/// </summary>
	public string ToggleLanguageSelection(Content file)
	{
		if (languageIndexes.Contains(file.Index))
		{
			// Should contain at least 1 language/closed captions
			if (languageIndexes.Count > 1)
			{
				ToggleButton(file.Index, false);
				languageIndexes.Remove(file.Index);
				languages.Remove(file.DisplayName);
				return String.Empty;
			}
			return "video_subtitle_err_least";
		}

		// Should not contain more than 2 languages/closed captions
		if (languageIndexes.Count < 2)
		{
			ToggleButton(file.Index, true);
			languageIndexes.Add(file.Index);
			languages.Add(file.DisplayName);
			return String.Empty;
		}
		return "video_subtitle_err_most";
	}

	public string GetSelectedSubtitle ()
	{		
		return subtitleFile.Data;
	}
	public string[] GetSelectedLanguages ()
	{
		return languages.ToArray();
	}

	public void SelectSubtitle(Subtitle file)
	{
		SelectSubtitleButton(file);
		SetLeftButtonsAvailable(file.Index);
		// Choosing a new track drops earlier language choices back to index 0 only.
		ResetActiveLanguages();
	}
	public void SelectSubtitleButton(Subtitle file)
	{
		subtitleFile = file;

		// Every button is cleared first so only one track shows as selected.
		for (int i = 0; i < ListSize; i++)
			DeselectButton(i);

		SelectButton(file.Index);
	}
	#endregion

	#region Public interface methods

	/// <summary>
	/// Triggered when a button is clicked
	/// </summary>
	/// <param name="file"></param>
	public override void OnItemClick (Content file)
	{
		if (file is Subtitle)
		{
			SubtitlePopup.SubtitleListClicked = true;
			SubtitlePopup.CurrentSubtitleFile = file as Subtitle;
		}
		else if (file is LangSubtitle)
		{
			SubtitlePopup.LanguageListButtonClicked = true;
			SubtitlePopup.CurrentLanguageFile = file as LangSubtitle;
		}
	}

	/// <summary>
	/// Enables the language and style buttons unless "closed caption" is selected
	/// </summary>
	private void SetLeftButtonsAvailable (int fileIndex)
	{
		_view.SetLeftMenuAvailable (fileIndex != 0);
	}

	/// <summary>
	/// Triggered when the class is completely initialized
	/// </summary>
	public override void OnListInit ()
	{
		base.OnListInit();

		// Stops a setup from an earlier init so two setup passes never run at once.
		if (setupScrollComponentsCoroutine != null)
		{
			StopCoroutine (setupScrollComponentsCoroutine);
		}

		// Runs only while the video's own track is still pending, so the first scroll targets it.
		if (_currentContext == Context.Subtitles && defaultSubtitle != null)
		{
			FindFirstScroll();
		}
		setupScrollComponentsCoroutine = StartCoroutine (WaitSetupScrollComponents ());

		// With at most one entry, the selection falls back to no subtitle.
		if (_currentContext == Context.Subtitles && ListSize <= 1)
		{
			SetNoSubtitle ();
		}

		for (int i = 0; i < ListSize; ++i)
		{
			SubtitleButton button = ScrollController.GetGalleryButton (i) as SubtitleButton;
			button.SetButtonType (_currentContext);
		}

		if (listInitCallback != null)
		{
			listInitCallback ();
		}
	}
	private Coroutine setupScrollComponentsCoroutine;
	private UnityAction listInitCallback; // Called after list has been set up

	/// <summary>
	/// Triggered when a button is cleared
	/// </summary>
	/// <param name="index"></param>
	public override void OnContentUnloaded (int index)
	{
		// A negative index has no button and is ignored.
		if (index < 0)
		{
			return;
		}

		var button = ScrollController.GetGalleryButton(index); 
		button.Reset();
	}

	/// <summary>
	/// Triggered when content is loaded
	/// </summary>
	public override void OnContentLoaded (Content file, Texture texture)
	{
		base.OnContentLoaded(file, texture);

		var fileIndex = file.Index;
		
		var button = ScrollController.GetGalleryButton(fileIndex);
		button.Setup (file);

		button.AddListener (OnItemClick);
		// Each loaded button starts deselected, and selection is then reapplied from the stored
		// state below.
		DeselectButton(fileIndex);

		if (_currentContext == Context.Subtitles)
		{
			var subtitle = (Subtitle) file;

			// Preselects the entry whose Data contains the video's file stem or the localized
			// closed-caption label. defaultSubtitle is cleared so this happens only once, and the
			// return skips the generic match.
			if (defaultSubtitle != null)
				if (subtitle.Data.Contains(defaultSubtitle) || subtitle.Data.Contains(I18N.Get("video_subtitle_closed_caption")))
				{
					subtitleFile = (Subtitle) file;
					DeselectButton(0);
					SelectButton(fileIndex);
					SubtitlePopup.CurrentSubtitleFile = subtitleFile;
					SetLeftButtonsAvailable (fileIndex);
					FirstListScroll(fileIndex);

					defaultSubtitle = null;
					return;
				}

			// Otherwise a loaded entry is reselected when it is the current track.
			if (subtitle.Index == subtitleFile.Index)
			{
				subtitleFile = (Subtitle) file;
				SelectButton(fileIndex);
				SetLeftButtonsAvailable (fileIndex);
			}
		}
		else if (_currentContext == Context.Language && 
			languageIndexes.Contains(fileIndex))
		{
			// sets selected flag on languages buttons when the earlier selected languages are loaded
			if (!languages.Contains(file.DisplayName))
				languages.Add(file.DisplayName);
			// Earlier chosen languages are reselected, and their names are restored without
			// duplicates.
			SelectButton(fileIndex);
		}
		else
		{
			DeselectButton(fileIndex);
		}
	}

	/// <summary>
	/// Encargado de manejar los mensajes recibidos
	/// </summary>
	/// <param name="msg"></param>
	public override void OnMessageReceived (string msg)
	{

	}
	#endregion
	
	#region Private methods

	/// <summary>
	/// Cordinates the behaviour oh initializing the list
	/// </summary>
	private IEnumerator WaitSetupScrollComponents ()
	{
		SetupScrollComponents ();
		// Yields one frame so the first scroll runs on the next frame, after the grid change.
		yield return null;

		// The Subtitles list scrolls to the selected track, and other lists scroll to the first
		// entry.
		int scrollIndex = _currentContext == Context.Subtitles ? subtitleFile.Index : 0;
		FirstListScroll (scrollIndex);
	}
	
	/// <summary>
	/// Sets the gridView based on the content count
	/// </summary>
	private void SetupScrollComponents ()
	{
		this.ScrollController.ChangeGridDimensions (GridViewChosen, ListSize); 
		this.ScrollController.ResetButtons (); 
		var viewSizeAndPool = ScrollController.PooledGridLayoutGroup.ViewAndPoolSizeAndColumns; //so that it returns same snapping as it already existed
		ScrollableList.InitCache(Vector2Int.zero,viewSizeAndPool.x,viewSizeAndPool.y);
	}

	protected override View GetView ()
	{
		return _view;
	}

	public void SetListInitCallback (UnityAction callback)
	{
		this.listInitCallback = callback;
	}

	private void FindFirstScroll()
	{
		// Only Data is set, as the lookup key for the initial scroll target.
		File file = new File { Data = defaultSubtitle };
		SetInitialContentToScroll(file);
	}
	#endregion

	public enum Context
	{
		Subtitles,
		Language,
		Style,
	}
}
