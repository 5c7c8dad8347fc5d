/*
 * Holds the dialog's text fields and its list of buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogView : View
{
    [Header("Text")]
    public Text DescriptionText;
    public Text HeaderText;
    public Text EmailText;
    public Text NameText;

    [Header("Buttons")]
    public List<CustomButton> Buttons;

    private IEnumerator Start()
    {
        // Once the first frame has ended, each button's first child Graphic is marked fully dirty,
        // so its layout, vertices and material are rebuilt.
        yield return new WaitForEndOfFrame();

        foreach (var button in Buttons)
        {
            Graphic graphic = button.GetComponentInChildren<Graphic>();
            if(graphic != null)
            {
                graphic.SetAllDirty();
            }
        }
    }
}
