/*
 * Opens the subtitle tab for the current video. It first applies the subtitle and languages
 * already selected in the list to the subtitle controller. It then shows the list, gives it
 * Player.CurrentFile and loads its content from a subtitle provider built for that file. The
 * subtitle held by SubtitlePopup is selected only after the list has finished initialising.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/SubtitleButtonClicked")]
public class SubtitleButtonClickedAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        OpenSubtitleTab(galleryController);
    }

    private static void OpenSubtitleTab(GalleryStateController controller)
    {
        SetupSubtitles(controller);
        StartSubtitles(controller);
    }

    private static void SetupSubtitles(GalleryStateController controller)
    {
        var subtitle = controller.SubtitleListController.GetSelectedSubtitle();
        var langs = controller.SubtitleListController.GetSelectedLanguages();
        // An empty language selection is passed on as null rather than as an empty array.
        controller.SubtitleController.SetSubtitle(subtitle, langs.Length == 0 ? null : langs);
    }

    private static void StartSubtitles(GalleryStateController controller)
    {
        controller.SubtitleListController.Show();
        controller.SubtitleListController.ChangeVideoFile((TexturedFile)Player.CurrentFile);
        IContentProvider provider = Platforms.Generic.ProviderFactory.Get(ProviderType.Subtitle, Player.CurrentFile);
        // The load delegate is enabled before the content list is set.
        controller.SubtitleListController.EnableCurrentFileLoadDelegate();
        // The content list is requested from the subtitle provider for the current file, laid out
        // with a 1 by 4 vector.
        controller.SubtitleListController.SetContentList(provider, new Vector2(1f, 4f));
        controller.SubtitleListController.SetContext(SubtitleListController.Context.Subtitles);
        // Selection is deferred to the list's init callback, so it runs only after the list has
        // been built from the provider.
        controller.SubtitleListController.SetListInitCallback(() =>
            controller.SubtitleListController.SelectSubtitleButton(SubtitlePopup.CurrentSubtitleFile));
    }
}
