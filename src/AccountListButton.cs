/*
 * Shows one account row of a list. The content's display name is split at '/' into an email and a
 * username, which fill the two texts. The email is compared with the account name saved under a
 * PlayerPrefs key to decide whether the row's button can be clicked. That row may also become the
 * shared selection in Cloud.AccountListFileSelected. Reset hides the texts and icon, and Setup
 * shows them again.
 */
using Solutions.ContentManaging.Models;
using UnityEngine;
using UnityEngine.UI;
using Solutions.CustomAnimator; 


public class AccountListButton : GalleryButton
{
    [SerializeField] private CustomText _emailText;
    [SerializeField] private CustomText _usernameText;
    [SerializeField] private Graphic _focus;
    [SerializeField] private Image _icon;
    [SerializeField] private CustomAnimator animator; 

    protected override void Awake()
    {
        base.Awake();
        // Culling keeps the focus graphic from drawing while the row stays active.
        _focus.canvasRenderer.cull = true;
    }

    public override void Reset()
    {
        base.Reset();
        _emailText.gameObject.SetActive(false);
        _usernameText.gameObject.SetActive(false);
        _icon.gameObject.SetActive(false);
    }

    public override void Setup(Content file)
    {
        base.Setup(file);

        string last = PlayerPrefs.GetString("LastGoogleCloudAccount");

        // DisplayName must contain a '/'. Without one, splitted has a single element and reading
        // index 1 throws.
        string[] splitted = file.DisplayName.Split('/');
        string first = splitted[0];
        string second = splitted[1];
        _emailText.gameObject.SetActive(true);
        _usernameText.gameObject.SetActive(true);
        _icon.gameObject.SetActive(true);
        _emailText.text = first;
        _usernameText.text = second;

        // The active account cannot be reselected and is recorded as the current selection,
        // unless a row of this list is chosen already: a reload of a button keeps that choice.
        var list = GetComponentInParent<ListViewController>();
        var selected = Cloud.AccountListFileSelected;
        if (first == last && (selected == null || selected.Index >= list.GetContentSize() || list.ScrollableList.GetItemAtPosition(selected.Index) != selected))
        {
            //BUTTON DISABLE!
            Button.interactable = false;
            Cloud.AccountListFileSelected = file;
        } else
        {
            // Every other row is clickable unless it is the content already held as the selection.
            Button.interactable = file != selected;
        }

        // When the part after '/' is empty, the text before '@' in the email becomes the username
        // and the email line is hidden, so the row shows a single text.
        if (string.IsNullOrEmpty(second))
        {
            _usernameText.text = first.Split('@')[0];
            _emailText.gameObject.SetActive(false);
        }

        // testDirty forces the email text to rebuild its graphics.
        if (TestController.instance.testDirty)
        {
            _emailText.SetAllDirty();
        }
    }
} 
