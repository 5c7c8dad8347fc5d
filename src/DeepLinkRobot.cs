/*
 * Replays a deep link as a queue of UI steps. Setup stores the target tab, side-list file, media
 * file, seek time and play flag. Run rebuilds the queue for that tab and runs the first step at
 * once. Each call to OnListLoaded runs the next step, so each list load moves the flow on by one.
 * The final step seeks the video if asked and sets Splash.FinishDeeplinkFlow.
 */
using System;
using System.Collections.Generic;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;
using File = Solutions.ContentManaging.Models.File;

public class DeepLinkRobot : MonoBehaviour {
    private Content mediaFile;
    private File sideListFile;
    private Tab tab;
    private int seekTime;
    private bool playVideo;

    private readonly Queue<Action> commandQueue = new Queue<Action>();
    private readonly Queue<object[]> parametersQueue = new Queue<object[]>();

    public void Setup(Tab tab, File sideListFile, Content mediaFile, int seekTime, bool playVideo) {
        this.tab = tab;
        this.sideListFile = sideListFile;
        this.mediaFile = mediaFile;
        this.seekTime = seekTime;
        this.playVideo = playVideo;
    }

    /// <summary>
    /// Dequeue throws on an empty queue; Run always enqueues at least a menu step and the final
    /// step, and OnListLoaded checks the count first.
    /// </summary>
    private void NextStep() {
        var command = commandQueue.Dequeue();

        command();
    }

    private void Clear() {
        commandQueue.Clear();
        parametersQueue.Clear();
    }

    private void Enqueue(Action command, params object[] parameters) {
        commandQueue.Enqueue(command);
        parametersQueue.Enqueue(parameters);
    }

    public void Run() {
        // Drops any steps left from an earlier link, so a new link never resumes stale steps.
        Clear();

        switch (tab) {
            // Tab values with no case of their own are handled as Pictures.
            default:
            case Tab.Pictures:
                Enqueue(() => {
                    Home.SelectedMenu = HomeMenu.Pictures;
                });

                // The tab's side list loads first and selects its first entry itself.
                Enqueue(() => { });

                Enqueue(() => {
                    GridList.MainListButtonClicked = true;
                    GridList.MainListSelectedFile = mediaFile;
                });

                if (playVideo) {
                    Enqueue(() => {
                        // Presses play only when the selected file is a Video, so a picture link
                        // does not try to play.
                        ViewerMenu.PlayButtonClicked = GridList.MainListSelectedFile is Video;
                    });
                }
                break;
            case Tab.Album:
                Enqueue(() => {
                    Home.SelectedMenu = HomeMenu.Album;
                });

                Enqueue(() => {
                    GridList.SideListButtonClicked = true;
                    GridList.SideListSelectedFile = sideListFile;
                });

                Enqueue(() => {
                    GridList.MainListButtonClicked = true;
                    GridList.MainListSelectedFile = mediaFile;
                });

                if (playVideo) {
                    Enqueue(() => {
                        ViewerMenu.PlayButtonClicked = GridList.MainListSelectedFile is Video;
                    });
                }
                break;
            case Tab.Cloud:
                // Cloud only switches the menu; the next list load then runs the final step.
                Enqueue(() => {
                    Home.SelectedMenu = HomeMenu.Cloud;
                });
                break;
        }

        // Runs on the list load after the last navigation step; the time is in milliseconds, so
        // 2500 seeks to 2.5 seconds.
        Enqueue(() => {
            // The played video has loaded: it starts at the link's time (ms).
            if (playVideo && seekTime > 0) FindObjectOfType<GalleryStateController>().VideoMediaPlayer.SeekTo(seekTime / 1000.0);
            Splash.FinishDeeplinkFlow = true;
        });

        // Only the first step runs here; the rest wait for OnListLoaded.
        NextStep();
    }

    /// <summary>
    /// Does nothing once the queue is empty, so list loads after the flow has finished are ignored.
    /// </summary>
    public void OnListLoaded() {
        if (commandQueue.Count > 0) {
            NextStep();
        }
    }
}
