/*
 * Holds the account popup's add, cancel, accept and remove buttons, assigned in the Inspector for
 * its controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountPopupView : View
{
    [SerializeField]
    public CustomButton AddAccountButton;

    [SerializeField]
    public CustomButton CancelButton;

    [SerializeField]
    public CustomButton AcceptButton;

    [SerializeField]
    public CustomButton RemoveAccountButton;
}
