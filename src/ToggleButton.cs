using Solutions.CustomAnimator;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Toggle-style button. Select marks it selected and blocks further clicks, and Deselect reverses
/// both. Select returns the button so calls can be chained.
/// </summary>
[RequireComponent(typeof(CustomAnimator))]
public class ToggleButton : CustomButton
{
	private const string SelectedTrigger = "Selected";

	public void Deselect()
	{
		this.SetSelected(false);
		this.interactable = true;
	}

	public ToggleButton Select()
	{
		this.SetSelected(true);
		this.interactable = false;
		return this;
	}

	public void Disabled()
	{
		this.interactable = false;
	}
}
