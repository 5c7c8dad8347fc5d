/*
 * Desktop filter controller that keeps no per-file filters: setting a filter does nothing, and
 * every lookup returns filter id 0.
 */
namespace Grid.Controllers.Desktop
{
    public class DesktopFilterController : FilterController
    {
        /** Constructor for desktop filter controller */
        public DesktopFilterController() : base()
        {
        }

        public override void SetFilterInMedia(string fileId, int filterId)
        {
        }

        public override int GetFilterIdIn(string fileId)
        {
            return 0;
        }
    }
}
