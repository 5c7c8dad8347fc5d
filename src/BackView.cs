/*
 * A back/home button whose icon sprite and localized label follow a BackUi state.
 */
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.UI;

public class BackView : View
{
	[Header("Icons")]
	[SerializeField] private  Sprite _backIcon;
	[SerializeField] private Sprite _homeIcon;
	
	[Header("UI Objects")]
	[SerializeField, InspectorPopulated] public CustomButton BackButton;
	[SerializeField, InspectorPopulated] private Image _iconImage;
	[SerializeField, InspectorPopulated] private Text _text;
	
	public override void PopulateOnInspector()
	{
		base.PopulateOnInspector();

		_iconImage = InspectorUtils.GetComponentInChild<Image>(gameObject, "Icon");
		BackButton = InspectorUtils.GetFirstComponentInHierarchy<CustomButton>(gameObject);
		_text = InspectorUtils.GetComponentInChild<Text>(gameObject, "Text");
	}

	/// <summary>
	/// Label text comes from the I18N keys "home" and "back". Any other state leaves both the icon
	/// and the text as they were.
	/// </summary>
	public void SetState(BackUi.State newState, bool instantly)
	{
		switch (newState)
		{
			case BackUi.State.Home:
				_iconImage.sprite = _homeIcon;
				_text.text = I18N.Get("home");
				break;
			case BackUi.State.Back:
				_iconImage.sprite = _backIcon;
				_text.text = I18N.Get("back");
				break;
		}
	}
}
