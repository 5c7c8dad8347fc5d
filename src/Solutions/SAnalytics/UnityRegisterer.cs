/*
 * Writes each event to the Unity console as a tagged line; an extra event with code A and extra B
 * logs "ExtraEvent: A : B".
 */
using UnityEngine;

namespace Solutions.SAnalytics
{
    public class UnityRegisterer : IRegisterer
    {
        public void RegisterEvent(IEvent e)
        {
            Debug.Log("Event: " + e.Code);
        }

        public void RegisterEvent(IExtraEvent e)
        {
            Debug.Log("ExtraEvent: " + e.Code + " : " + e.Extra);
        }

        public void RegisterEvent(IValueEvent e)
        {
            // A null Value concatenates as empty text, giving "ValueEvent: A : ".
            Debug.Log("ValueEvent: " + e.Code + " : " + e.Value);
        }
    }
}
