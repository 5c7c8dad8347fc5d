/*
 * A View that holds two public Text fields, SeekTime and CurrentTime, and has no behaviour of its
 * own.
 */
using UnityEngine.UI;

public class SeekTimeView : View {
    public Text SeekTime;
    public Text CurrentTime;
}
