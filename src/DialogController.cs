/*
 * Fills a dialog's header, description and buttons from localized string keys, then fades it in.
 * Each button click stores that button's sibling index, cast to Dialog.Button, in
 * Dialog.ButtonClicked. The description area also shows the selected cloud account's email and
 * name.
 */
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogController : ViewController, IInspectorPopulable
{
    [SerializeField, InspectorPopulated] private DialogView _view;

    public void PopulateOnInspector()
    {
        _view = InspectorUtils.GetFirstComponentInHierarchy<DialogView>(gameObject);
    }

    private void Awake()
    {
        foreach (var button in _view.Buttons)
        {
            button.onClick.AddListener(() => { Dialog.ButtonClicked = (Dialog.Button) button.transform.GetSiblingIndex();});
        }
    }

    public void Show(string headerTitleKey, string descriptionKey, string[] buttonTextKeys)
    {
        _view.HeaderText.text = Solutions.Platforms.PlatformService.GetString(headerTitleKey);
        SetDescription(descriptionKey);
        SetupButtons(buttonTextKeys);
        _view.FadeIn();
    }

    private void SetDescription(string descriptionKey)
    {
        var description = Solutions.Platforms.PlatformService.GetString(descriptionKey);
        // The localized description is a format string; its {0} is replaced by the localized app
        // name.
        _view.DescriptionText.text = string.Format(description, Solutions.Platforms.PlatformService.GetString("app_name"));
        string[] data = Cloud.AccountListFileSelected.DisplayName.Split('/');
        _view.EmailText.text = data[0];
        _view.NameText.text = data[1];
    }

    private void SetupButtons(string[] buttonKeys)
    {
        // Keys map to buttons by position, so there can be no more keys than buttons; with two
        // keys and four buttons, buttons 0 and 1 are shown and labelled, and buttons 2 and 3 are
        // hidden.
        for(int i = 0; i < buttonKeys.Length; i++)
        {
            _view.Buttons[i].gameObject.SetActive(true);
            CustomText buttonText = FindText(_view.Buttons[i]);
            buttonText.text = Solutions.Platforms.PlatformService.GetString(buttonKeys[i]);
        }

        for(int i = buttonKeys.Length; i < _view.Buttons.Count; i++)
        {
            _view.Buttons[i].gameObject.SetActive(false);
        }
    }

    private CustomText FindText(CustomButton button)
    {
        // Returns the first Text graphic in the button's animator as a CustomText, or null when
        // there is none.
        foreach(var graphic in button.animator.Graphics)
        {
            if(graphic is Text)
            {
                return graphic as CustomText;
            }
        }

        return null;
    }

    protected override View GetView()
    {
        return _view;
    }
}
