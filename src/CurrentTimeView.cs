/*
 * A View that holds one public Text field and has no behaviour of its own.
 */
using Solutions.InspectorPopulable;
using UnityEngine.UI;

public class CurrentTimeView : View, IInspectorPopulable {
    public Text text;
}
