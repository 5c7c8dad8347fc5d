/*
 * Shows or hides this component's whole GameObject, and setting new warning text also makes it
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridWarning : MonoBehaviour
{
    [SerializeField] private Text warningLabel;

    public void SetActive(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void SetWarningText(string text)
    {
        warningLabel.text = text;
        SetActive(true);
    }
}
