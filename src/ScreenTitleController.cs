/*
 * Sets a screen title's text and slides the title vertically to a height chosen by home menu tab,
 * using a coroutine. On Awake it shows the localized app name at the default height.
 */
using System.Collections;
using UnityEngine;

public class ScreenTitleController : ViewController
{
    [SerializeField] private ScreenTitleView _view;

    private void Awake()
    {
        SetTitle(I18N.Get("app_name"), HomeMenu.None);
    }

    public void SetTitle(string title, HomeMenu homeMenu)
    {
        int finalY = 0;
        // Target Y is 175 for recommended, pictures, album and stories, 198 for storage and cloud,
        // and 160 for MoreInfo, None and any other value.
        switch (homeMenu)
        {
            case HomeMenu.Recommended:
            case HomeMenu.Pictures:
            case HomeMenu.Album:
            case HomeMenu.Stories:
                finalY = 175;
                break;
            case HomeMenu.Storage:
            case HomeMenu.Cloud:
                finalY = 198;
                break;
            case HomeMenu.MoreInfo:
            case HomeMenu.None:
            default:
                finalY = 160;
                break;
        }
        StartCoroutine(RepositionTitle(finalY));
        _view.TabTitle.text = title;
    }

    private IEnumerator RepositionTitle(float finalY)
    {
        Vector2 startPos = _view.TabTitle.rectTransform.anchoredPosition;
        Vector2 finalPos = Vector2.up * finalY;
        float lerp = 0;
        do
        {
            // The move runs for about 0.2 seconds: at 60 fps each frame adds about 0.083, so it
            // takes roughly 12 frames. Vector2.Lerp clamps, so a last step past 1 stops at the
            // target.
            lerp += Time.deltaTime / 0.2f;
            _view.TabTitle.rectTransform.anchoredPosition = Vector2.Lerp(startPos, finalPos, lerp);
            yield return null;
        } while (lerp < 1);
    }

    protected override View GetView()
    {
        return _view;
    }
}
