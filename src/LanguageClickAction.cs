/*
 * Switches the subtitle list into its language context. Before the list is destroyed, the current
 * selection is committed to the subtitle controller; a language provider is then built for the
 * playing file and the current subtitle file and loaded into the same list.
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/LanguageClick")]
public class LanguageClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        // Clearing the init callback keeps any callback from an earlier list setup from running
        // when the language content is loaded.
        galleryController.SubtitleListController.SetListInitCallback(null);
        OpenLanguageMenu(galleryController);
    }

    private static void OpenLanguageMenu(GalleryStateController controller)
    {
        // Must precede DestroyList, since the selected subtitle and languages are read from the
        // current list.
        SetupSubtitles(controller);

        controller.SubtitleListController.DestroyList();

        // The current subtitle file is passed so the provider can offer the languages for that
        // file.
        var provider = ProviderFactory.Get(ProviderType.Language, Player.CurrentFile, SubtitlePopup.CurrentSubtitleFile);

        controller.SubtitleListController.SetContentList(provider, new Vector2(1, 6));
        controller.SubtitleListController.SetContext(SubtitleListController.Context.Language);
    }

    private static void SetupSubtitles(GalleryStateController controller)
    {
        var selectedSubtitle = controller.SubtitleListController.GetSelectedSubtitle();
        var selectedLanguages = controller.SubtitleListController.GetSelectedLanguages();

        // Zero selected languages is passed as null rather than an empty array.
        controller.SubtitleController.SetSubtitle(selectedSubtitle, selectedLanguages.Length == 0 ? null : selectedLanguages);
    }
}
