using Xunit;

namespace GalleryTests
{
    public class HostTests
    {
        [Fact]
        public void LaunchShowsTheSplashThenTheHomeTabs()
        {
            System.IO.Directory.CreateDirectory("/storage/emulated/0");
            Host.Program.Start();
            Host.Program.Wait(0.1f);
            var first = Host.Program.Show();
            Host.Program.Wait(3f);
            var home = Host.Program.Show();
            Host.Program.Stop();

            Assert.Contains("LoadingScreen/Splash/Title", first);
            Assert.StartsWith("state: Home", home);
            Assert.DoesNotContain("Splash", home);
            foreach (var tab in new[] { "Recommended", "Pictures", "Album", "Stories", "Storage", "MoreInfo", "Cloud" })
            {
                Assert.Contains("HomeController/HomeView/Tabs/" + tab + " (button)", home);
            }
        }
    }
}
