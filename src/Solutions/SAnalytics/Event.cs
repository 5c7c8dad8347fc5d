/*
 * Event shapes: each has a code, and subclasses add either a string extra or an untyped value,
 * settable only by derived classes.
 */
namespace Solutions.SAnalytics
{
    public abstract class IEvent
    {
        public abstract string Code {get;}
    }

    public abstract class IExtraEvent : IEvent
    {
        public string Extra { get; protected set; }
    }

    public abstract class IValueEvent : IEvent
    {
        public object Value { get; protected set; }
    }
}
