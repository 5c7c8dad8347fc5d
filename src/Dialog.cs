using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shared record of the dialog button that was last clicked.
/// </summary>
public class Dialog
{
    /// <summary>
    /// Let us know which button has been clicked
    /// </summary>
    public static Button ButtonClicked = Button.None;

    public enum Button
    {
        /// <summary>
        /// None is -1 so that the numbered buttons start at zero.
        /// </summary>
        None = -1, Zero, One, Two, Three
    }
}
