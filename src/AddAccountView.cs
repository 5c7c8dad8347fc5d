/*
 * View exposing a single add-account button assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddAccountView : View {

    [SerializeField]
    public Button AddAccountButton;
    
}
