/*
 * One clickable path segment. Setup shows the content's display name and makes a click select that
 * content in the main list through GridList's static fields.
 */
using Solutions.ContentManaging.Models;
using UnityEngine;
using UnityEngine.UI;

public class Breadcrumb : MonoBehaviour
{
    public CustomButton button;
    public Text label;
    private Content _file;

    public void Setup(Content file)
    {
        label.text = file.DisplayName;
        this._file = file;

        button.onClick.AddListener(() =>
        {
            GridList.MainListSelectedFile = _file;
            GridList.MainListButtonClicked = true;
        });
    }

    public Content GetFile()
    {
        return _file;
    }
}
