/*
 * Holds the sort dialog's toggles and buttons as inspector-assigned fields, whose click listeners
 * SortByController adds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SortByView : View
{
    [Header("Sort By")] public ToggleButton TimeToggle;

    public ToggleButton TypeToggle;
    public ToggleButton NameToggle;
    public ToggleButton SizeToggle;

    [Header("Order")] public ToggleButton AscendingToggle;

    public ToggleButton DescendingToggle;

    [Header("Buttons")] public CustomButton CancelButton;

    public CustomButton DoneButton;
}
