/*
 * A View holding one Text field for a media title.
 */
using UnityEngine.UI;

public class MediaTitleView : View
{
    public Text mediaTitle;
}
