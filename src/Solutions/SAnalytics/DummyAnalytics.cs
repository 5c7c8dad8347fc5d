/*
 * Discards every event, so registration calls work where no analytics backend is chosen.
 */
namespace Solutions.SAnalytics
{
    public class DummyAnalytics : IRegisterer
    {
        public void RegisterEvent(IEvent e)
        {
        }

        public void RegisterEvent(IExtraEvent e)
        {
        }

        public void RegisterEvent(IValueEvent e)
        {
        }
    }
}
