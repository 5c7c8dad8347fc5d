/*
 * Holds one view's four thumbnail buttons, five thumbnail images and its own background image, all
 * filled in from the inspector.
 */
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine.UI;

public class AngleViewerView : View, IInspectorPopulable
{
	public RawImage front;
	public RawImage left;
	public RawImage right;
	public RawImage back1;
	public RawImage back2;
	public CustomButton frontButton;
	public CustomButton backButton;
	public CustomButton leftButton;
	public CustomButton rightButton;
	public RawImage backGroundImage;

	/// <summary>
	/// Child names map to sides by number: Thumb 1 is the front, 2 is the left, 3 is the back and 4
	/// is the right. Thumb 3 supplies only the back button. The back images come from ThumbBack1
	/// and ThumbBack2.
	/// </summary>
	public void PopulateOnInspector()
	{
		frontButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "Thumb 1");
		backButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "Thumb 3");
		leftButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "Thumb 2");
		rightButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "Thumb 4");
		front = InspectorUtils.GetComponentInChild<RawImage>(gameObject, "Thumb 1");
		left = InspectorUtils.GetComponentInChild<RawImage>(gameObject, "Thumb 2");
		right = InspectorUtils.GetComponentInChild<RawImage>(gameObject, "Thumb 4");
		back1 = InspectorUtils.GetComponentInChild<RawImage>(gameObject, "ThumbBack1");
		back2 = InspectorUtils.GetComponentInChild<RawImage>(gameObject, "ThumbBack2");
		backGroundImage = GetComponent<RawImage>();
	}
}
