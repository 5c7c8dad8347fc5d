/*
 * Backend contract with one overload per event kind; the caller's compile-time type picks the
 * overload.
 */
namespace Solutions.SAnalytics
{
    public interface IRegisterer
    {
        void RegisterEvent(IEvent e);
        void RegisterEvent(IExtraEvent e);
        void RegisterEvent(IValueEvent e);
    }
}
