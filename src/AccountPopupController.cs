/*
 * Relays clicks on the account popup's four buttons into static flags on Cloud and controls
 * whether the nested account screen is shown. Start wires the listeners once. Each OnEnable hides
 * the account screen, so it starts hidden whenever the popup is enabled, until
 * SetAccountScreenActive turns it on.
 */
using Solutions.ContentManaging.Models;
using Solutions.Platforms;
using UnityEngine;

public class AccountPopupController : ViewController
{
    [SerializeField]
    private AccountPopupView _view;
    [SerializeField]
    private GameObject AccountScreen;
    private void Start()
    {
        _view.AddAccountButton.
            onClick.AddListener(()=> {
            Cloud.AddNewAccountButtonClicked = true;
        });
        _view.CancelButton.
            onClick.AddListener(() => {
            Cloud.CancelButtonClicked = true;
        });
        _view.AcceptButton.
            onClick.AddListener(() => {
            Cloud.AcceptButtonClicked = true;
        });
        _view.RemoveAccountButton.
            onClick.AddListener(() => {
            Cloud.RemoveAccountButtonClicked = true;
        });

    }

    private void OnEnable()
    {
        AccountScreen.SetActive(false);
    }

    protected override View GetView()
    {
        return _view;
    }

    public void SetAccountScreenActive(bool active)
    {
        AccountScreen.SetActive(active);
    }
}
