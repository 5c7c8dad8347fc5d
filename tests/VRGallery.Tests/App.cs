using System;
using System.IO;

namespace GalleryTests
{
    /// <summary>The app started through the host, as a person starts it; disposing ends the run.</summary>
    public sealed class App : IDisposable
    {
        public App(params string[] device)
        {
            Directory.CreateDirectory("/storage/emulated/0");
            foreach (var setting in device) Host.Program.SetDevice(setting);
            Host.Program.Start();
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
