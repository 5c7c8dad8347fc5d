/*
 * Hides a splash screen by fading its view and, over one second, its mesh colour from black to
 * clear. The object is destroyed two seconds after Hide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class SplashController : MonoBehaviour
{
    [SerializeField]
    private View _view;
    [SerializeField]
    private MeshRenderer _mesh;

    private const float FadeOutDuration = 1.0f;

    public void Hide(UnityAction action = null)
    {
        _view.FadeOut(action);
        StartCoroutine(FadeMesh());
        Destroy(gameObject, FadeOutDuration * 2.0f);
    }

    private IEnumerator FadeMesh()
    {
        var mat = _mesh.material;
        var lerp = 0.0f;

        do
        {
            // Color.Lerp clamps values past 1, and the loop ends once lerp reaches 1.
            lerp += Time.deltaTime / FadeOutDuration;
            mat.color = Color.Lerp(Color.black, Color.clear, lerp);
            yield return null;
        }
        while (lerp < 1.0f);
    }
}
