using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace GalleryTests
{
    /// <summary>The app started through the host, as a person starts it; disposing ends the run.</summary>
    public sealed class App : IDisposable
    {
        public App(params string[] device)
        {
            Directory.CreateDirectory("/storage/emulated/0");
            // A run starts as a new process would: no tab chosen, no click or back press left from an earlier run.
            Home.SelectedMenu = HomeMenu.None;
            foreach (var type in new[] { typeof(GridList), typeof(Back), typeof(BackUi), typeof(Viewer), typeof(ViewerMenu), typeof(Zoom), typeof(Player), typeof(PlayerMenu), typeof(Seek), typeof(SubtitlePopup), typeof(HandHeld) })
            {
                foreach (var f in type.GetFields().Where(f => f.IsStatic && !f.IsLiteral && !f.IsInitOnly)) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            Player.CurrentAspectRatio = VRGallery.AspectRatio.X1;
            // Nor the input sources, headset state and quit request of an earlier run.
            ((System.Collections.IList)typeof(Solutions.InputManager.Scripts.InputManager).GetField("instantiatedControllers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            (HMD.Mounted, Reorient.Executing, Loading.Executing) = (true, false, false);
            // Nor the lists of an earlier run (the headset's resume rebuilds every running list).
            ((System.Collections.IList)typeof(ListViewController).GetField("RunningLists", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            UnityEngine.Application.quitRequested = false;
            // The viewer's first-time intro was seen on an earlier run (a test of the intro deletes the key).
            UnityEngine.PlayerPrefs.SetInt("ViewerIntro", 0);
            foreach (var setting in device) Host.Program.SetDevice(setting);
            Host.Program.Start();
            // The app's services object (USB receiver, volume keys) is made once a process; an earlier run ended it.
            var media = GalleryService.MediaController;
            if (UnityEngine.GameObject.Find("ApplicationServices") == null) media.CreateApplicationServices();
            Host.Program.Wait(0.1f);
        }

        /// <summary>Runs host commands, one a line; returns what they printed (show).</summary>
        public string Run(params string[] commands)
        {
            var output = new StringWriter();
            foreach (var command in commands) Host.Program.Run(command, output);
            return output.ToString();
        }

        public void Dispose()
        {
            Host.Program.Stop();
        }
    }
}
