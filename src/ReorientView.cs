/*
 * View exposing the UI text element of the reorient message.
 */
using UnityEngine.UI;

public class ReorientView : View
{
    public Text Text;
}
