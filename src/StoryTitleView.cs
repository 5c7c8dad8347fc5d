/*
 * A view for a story heading; SetupTitle writes the title and date strings into its two serialized
 * Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryTitleView : View
{
    [Header("Texts")]
    [SerializeField]
    private Text _storyTitle;
    [SerializeField]
    private Text _storyDate;

    public void SetupTitle(string titleText, string dateText)
    {
        _storyTitle.text = titleText;
        _storyDate.text = dateText;
    }
}
