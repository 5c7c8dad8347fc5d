/*
 * Forwards each analytics event to the Android bridge in GSIM, passing the code plus whichever
 * extra string or value that event kind carries.
 */
using Solutions.SAnalytics.Quavilor;

namespace Solutions.SAnalytics
{
    public class AndroidRegisterer : IRegisterer
    {
        public void RegisterEvent(IEvent e)
        {
            GSIM.InsertLog(e.Code);
        }

        public void RegisterEvent(IExtraEvent e)
        {
            GSIM.InsertLog(e.Code, extra: e.Extra);
        }

        public void RegisterEvent(IValueEvent e)
        {
            GSIM.InsertLog(e.Code, value: e.Value);
        }
    }
}
