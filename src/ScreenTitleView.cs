/*
 * View exposing the Text element that the title controller sets and animates.
 */
using UnityEngine.UI;

public class ScreenTitleView : View
{
    public Text TabTitle;
}
