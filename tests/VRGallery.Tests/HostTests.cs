/*
 * Starts the app and expects its first dump to show the splash title, and after three seconds of
 * waiting a Home state with no splash left and a button for each of the seven home tabs.
 */
using Xunit;

namespace GalleryTests
{
    public class HostTests
    {
        [Fact]
        public void LaunchShowsTheSplashThenTheHomeTabs()
        {
            using var app = new App();
            var first = app.Run("show");
            var home = app.Run("wait 3", "show");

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
