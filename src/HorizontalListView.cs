/*
 * A list view whose buttons and close button are collected from its children.
 */
using System.Linq;
using Solutions.InspectorPopulable;
using UnityEngine;
using UnityEngine.UI;

public class HorizontalListView : View, IInspectorPopulable
{
	public Color gridButtonColor;
	
	[SerializeField] public Button[] Buttons;
	[SerializeField] public Button closeButton;

	/// <summary>
	/// Inactive children are included, and Buttons also holds the Close button.
	/// </summary>
	public void PopulateOnInspector()
	{
		Buttons = GetComponentsInChildren<Button>(true);
		closeButton = GetComponentsInChildren<Button>(true).FirstOrDefault(o => o.name == "Close");
	}
}
