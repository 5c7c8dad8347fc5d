/*
 * Activates the intro object and, after the length of the animator's current layer-0 clip, sets
 * Viewer.ViewerIntroTimeOut. Turning it off cancels that pending call, hides the intro and saves 0
 * under ViewerIntro in PlayerPrefs.
 */
using UnityEngine;

public class ViewerIntroController : MonoBehaviour
{
    [SerializeField] private GameObject viewerIntro;
    [SerializeField] private Animator anim;

    private AnimatorClipInfo[] currentClipInfo;

    public void TurnOnViewerIntro()
    {
        viewerIntro.SetActive(true);
        currentClipInfo = anim.GetCurrentAnimatorClipInfo(0);
        Invoke("ViewerIntroTimeOut", currentClipInfo[0].clip.length);
    }

    public void TurnOffViewerIntro()
    {
        CancelInvoke();
        viewerIntro.SetActive(false);
        PlayerPrefs.SetInt("ViewerIntro", 0);
        PlayerPrefs.Save();
    }

    public void ViewerIntroTimeOut()
    {
        Viewer.ViewerIntroTimeOut = true;
    }
}
