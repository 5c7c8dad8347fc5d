/*
 * Opens the subtitle list from the more submenu. The controller is locked while the back button,
 * menu and submenu hide. The submenu's hide callback then opens a subtitle list for the playing
 * video and unlocks the controller.
 */
using System;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using Platforms.Generic;
using Solutions.SAnalytics;
using UnityEngine;
using UnityEngine.Events;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/SubtitleButtonClick")]
public class SubtitleButtonClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        // Clears any init callback left from earlier use before the list is reopened.
        galleryStateController.SubtitleListController.SetListInitCallback(null);
        HideMenu(galleryStateController, () => OpenSubtitle(galleryStateController));
    }

    private static void HideMenu(GalleryStateController controller, UnityAction callback)
    {
        controller.Lock();
        controller.BackUiController.Hide();
        controller.MenuController.Hide();
        controller.MoreSubMenuController.Hide(callback);
    }

    private static void OpenSubtitle(GalleryStateController controller)
    {
        controller.SubtitleListController.Show();
        // The current file is cast to TexturedFile, so a file of any other type throws here.
        controller.SubtitleListController.ChangeVideoFile((TexturedFile) Player.CurrentFile);
        var contentProvider = ProviderFactory.Get(ProviderType.Subtitle, Player.CurrentFile);
        controller.SubtitleListController.SetContentList(contentProvider, new Vector2(1, 4));
        controller.SubtitleListController.SetContext(SubtitleListController.Context.Subtitles);
        // Unlocking only here keeps the controller locked until the submenu's hide callback runs.
        controller.Unlock();
    }
}
