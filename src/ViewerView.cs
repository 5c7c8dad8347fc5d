/*
 * A View subclass with a Setup method that takes a file type.
 */
using Solutions.Platforms;
using UnityEngine;
using UnityEngine.UI;
using Solutions.InspectorPopulable.InspectorDrawer;

public class ViewerView : View
{
	public void Setup(VRGallery.FileType fileType)
	{
	}
}
